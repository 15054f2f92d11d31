/*
 * Energy units in ascending size: watt-hours, kilowatt-hours, megawatt-hours.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitEnergy
    {
        Wh,
        kWh,
        MWh
    }
}
