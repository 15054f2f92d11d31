/*
 * Device kinds: two Solar, two XCA, S0_GTY, Display, All and Extern.
 */
namespace DALNOVAN.Evaluation
{
    public enum XC4DeviceType
    {
        Solar_0,
        Solar_1,
        XCA_0,
        XCA_1,
        S0_GTY,
        Display,
        All,
        Extern
    }
}
