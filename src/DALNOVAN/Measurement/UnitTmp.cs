/*
 * Temperature unit enum whose only member is degrees Celsius.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitTmp
    {
        C
    }
}
