/*
 * Power units: watts and kilowatts, listed from smaller to larger.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitPower
    {
        W,
        kW
    }
}
