using System;
using System.Collections.Generic;


namespace DALNOVAN.IO {
    /// <summary>
    /// Event data for a finished DALNOVAN configuration, holds the generated command list
    /// </summary>
    public class XC4ConfigReadyEventArgs : EventArgs {

        #region Properties

        public List<string> CmdList {
            get;
            private set;
        }
        #endregion
        #region Constructors

        public XC4ConfigReadyEventArgs(List<string> cmdList) {
            // Keeps the caller's list as given; any later change to that list is seen by handlers.
            CmdList = cmdList;
        }
        #endregion
    }
}
