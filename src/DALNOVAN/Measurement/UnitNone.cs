/*
 * Single-member unit enum for values that carry no unit.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitNone
    {
        None,
    }
}
