/*
 * Gives each XCA variable an explicit code from 0 to 13, so the numeric values, not just the
 * names, are fixed.
 */
namespace SafetyDisplayConfigurator.XCAType
{
    public enum XCAVariableType
    {
        AccFreeDays = 0,
        AccCount = 1,
        AccFreeRec = 2,
        LostWorkDays = 3,
        //UserVar1 | UserVar2 | UserVar3 : 8-bit
        UserVar1 = 4,
        UserVar2 = 5,
        UserVar3 = 6,
        //UserVar4 | UserVar5 | UserVar6 : 15-bit
        UserVar4 = 7,
        UserVar5 = 8,
        UserVar6 = 9,
        AccDateShort = 10,
        AccDateLong = 11,
        AccDateUltraShort = 12,
        AccFreeRecAuto = 13,
        /// <summary>
        /// None lies outside the 0 to 13 range, so it cannot clash with any variable code.
        /// </summary>
        None = -1,
    }
}
