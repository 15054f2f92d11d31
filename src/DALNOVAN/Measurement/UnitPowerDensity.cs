/*
 * Power density unit enum whose only member is watts per square metre.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitPowerDensity
    {
        W_per_m2
    }
}
