/*
 * Numbered display variables for accident counters, lost work days, six user variables and three
 * date formats; None is -1, outside the 0–12 range of real entries.
 */
using DALNOVAN.CmdInterface;
using System.Windows.Forms;
using SolarDisplayConfigurator;
using DALNOVAN.IO.Evaluation;

namespace DALNOVAN.XCA.DisplayVariables
{
    public enum XCAVariableType
    {
        AccFreeDays = 0,
        AccCount = 1,
        AccFreeRec = 2,
        LostWorkDays = 3,
        UserVar1 = 4,
        UserVar2 = 5,
        UserVar3 = 6,
        UserVar4 = 7,
        UserVar5 = 8,
        UserVar6 = 9,
        AccDateShort = 10,
        AccDateLong = 11,
        AccDateUltraShort = 12,
        None = -1//always at end of list
    }
}
