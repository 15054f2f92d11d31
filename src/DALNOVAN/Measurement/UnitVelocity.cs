/*
 * Velocity units: metres per second and kilometres per hour.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitVelocity
    {
        m_per_s,
        km_per_h
    }
}
