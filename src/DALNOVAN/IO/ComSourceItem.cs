using System;

namespace DALNOVAN.IO
{
    public class ComSourceItem
    {
        /// <summary>
        /// ASCII command
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// ms delay after this command was send
        /// </summary>
        public int Delay { get; set; }

        public ComSourceItem()
        {
            Delay = 0; // 0 ms => no delay
        }
    }

    public static class ComSourceHelper
    {
        /// <summary>
        /// Returns actual position of rxEndOfTelegram and -1 if not found
        /// </summary>
        /// <param name="comSource"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public static int DetectEot(IComSource comSource, string response)
        {
            // Returns the start index of the first marker found, so the marker itself is excluded.
            // An empty marker means the whole response, unless a later marker is found. Example:
            // "OK\r\n" with marker "\r\n" gives 2.
            if (comSource == null)
                throw new ArgumentNullException("comSource");

            int eot = -1;
            if (comSource.RxEndOfTelegram() != null)
            {
                foreach (string ss in comSource.RxEndOfTelegram())
                {
                    if (ss.Length == 0)
                    {
                        eot = response.Length; //Take all 
                    }
                    else
                    {
                        int k = response.IndexOf(ss);
                        if (k > -1)
                        {
                            eot = k;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A null marker list also takes the whole response.
                eot = response.Length; //Take all without specific endoftelegram
            }

            return eot;
        }
    }
}
