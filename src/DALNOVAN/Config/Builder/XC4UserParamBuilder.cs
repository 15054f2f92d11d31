/*
 * Formats device commands for the S0 counter, the clock and user-parameter reset, and appends the
 * strings to a list the caller owns. Each method writes Args on a command object held statically
 * in XC4CpuCmdList and calls Format right after. This keeps arguments left by an earlier call out
 * of the next command. The list is only appended to, never cleared, so callers can chain several
 * methods into one batch.
 */
using System;
using System.Collections.Generic;

using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.IO;

namespace DALNOVAN.Config.Builder
{
    static class XC4UserParamBuilder
    {
        public static void ClearS0Counter(List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }

            // The empty third argument fills the slot that SetS0Setup uses for an offset.
            XC4CpuCmdList.cmdS0.Args = new string[] { "energy", "reset", "" };
            cmdList.Add(XC4CpuCmdList.cmdS0.Format());
        }


        public static void SetTime(string time, List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }
            if (time == null)
            {
                throw new ArgumentNullException("time");
            }

            // The time string is passed on unchecked; only null is refused.
            XC4CpuCmdList.cmdTime.Args = new string[] { time };
            cmdList.Add(XC4CpuCmdList.cmdTime.Format());
        }


        public static void SetDate(string date, List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }
            if (date == null)
            {
                throw new ArgumentNullException("date");
            }

            XC4CpuCmdList.cmdDate.Args = new string[] { date };
            cmdList.Add(XC4CpuCmdList.cmdDate.Format());
        }


        public static void SetS0Counter0(int offset, List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }

            // Emits three commands in this order: admin mode on, the counter offset, then admin
            // mode off. The counter write therefore sits inside an admin session that is closed
            // again.
            XC4CpuCmdList.cmdAdmin.Args = new string[] { "<ADMIN_PASSWORD>" };
            cmdList.Add(XC4CpuCmdList.cmdAdmin.Format());

            XC4CpuCmdList.cmdS0.Args = new string[] { "counter", offset.ToString(), "" };
            cmdList.Add(XC4CpuCmdList.cmdS0.Format());

            XC4CpuCmdList.cmdAdmin.Args = new string[] { "off" };
            cmdList.Add(XC4CpuCmdList.cmdAdmin.Format());
        }


        public static void SetS0Setup(int index, int offset, List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }

            // Index and offset are written as decimal text with no range check.
            XC4CpuCmdList.cmdS0.Args = new string[] { "setup", index.ToString(), offset.ToString() };
            cmdList.Add(XC4CpuCmdList.cmdS0.Format());
        }


        public static void ResetUserParam(List<string> cmdList)
        {
            if (cmdList == null)
            {
                throw new ArgumentNullException("cmdList");
            }

            // Appends a single reset command with the "usr" argument.
            XC4CpuCmdList.cmdReset.Args = new string[] { "usr" };
            cmdList.Add(XC4CpuCmdList.cmdReset.Format());
        }
    }
}
