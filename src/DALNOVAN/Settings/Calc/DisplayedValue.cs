/*
 * Kinds of value a display can show: power, energy totals, CO2 or other.
 */
namespace DALNOVAN.Settings.Calc
{
    internal enum DisplayedValue { Power, EnergyTotal, EnergyDay, CO2, Other };
}
