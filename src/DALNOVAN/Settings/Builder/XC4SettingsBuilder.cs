using System.Collections.Generic;
using SolarDisplayConfigurator;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using System.Windows.Forms;
using DALNOVAN.Settings.Calc;
using DALNOVAN.IO.Evaluation;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Just generate the settings, no wizard data any more.
    /// All UI Dialogs Should in calling program
    /// </summary>
    public interface IXC4SettingsGenerator
    {
        List<DALNOVAN.IO.ComSourceItem> CmdList {get;}
        void Generate();
    }

    /// <summary>
    /// Converts wizard data and parameter handlers into a display type and user parameter lines;
    /// returns false when no display type can be derived.
    /// </summary>
    internal interface IXCADisplayTypeConverter
    {
        SolarDisplayConfigurator.WizardData WizardData { get; set; }
        DALNOVAN.CmdInterface.XC4UserParamHandler UserParams { get; set; }
        DALNOVAN.CmdInterface.XC4AdminParamHandler AdminParams { get; set; }
        bool ToXCADisplayType(out XCADisplayType display);
        List<string> ToXC4UserParameter();
    }
}
