/*
 * Mass units in ascending size order: kilograms, then tonnes.
 */
namespace DALNOVAN.Measurement
{
    public enum UnitMass
    {
        kg,
        t
    }
}
