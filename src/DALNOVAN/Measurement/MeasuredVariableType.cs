/*
 * Kinds of measured variable: power, energy total and periods, CO2, temperatures, wind velocity,
 * consumed power, or None.
 */
namespace DALNOVAN.Measurement
{
    public enum MeasuredVariableType
    {
        Power,
        EnergyTotal,
        EnergyDay,
        EnergyMonth,
        EnergyYear,
        CO2,
        IntSol,
        TmpMdul,
        TmpAmb,
        WindVel,
        PowerConsumed,
        None
    }
}
