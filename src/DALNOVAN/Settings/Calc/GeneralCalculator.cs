/*
 * Provides arithmetic for configuring numeric display fields: unit conversion factors, how many
 * decimal places fit a given digit count, scaling parameters, and the dot bit masks the display
 * expects. The decimal-place helpers size a field for the largest value it should show. That value
 * is estimated from peak power (20 years of yield, or one day) unless a larger given energy is
 * supplied. It is then converted to the display unit, and the digits its integer part doesn't need
 * become decimal places. Every unit switch throws ArgumentOutOfRangeException for units it doesn't
 * list.
 */
using DALNOVAN.Measurement;

namespace DALNOVAN.Settings.Calc
{
    static class GeneralCalculator
    {
        public const int SPEC_ETOTAL_YEAR = 1200;
        public const int SPEC_EDAY = 10;
        /// <summary>
        /// Power needs no conversion, so it is sized as given in its own unit.
        /// </summary>
        public static int PowerDecimalDigits(double peakPower, int availableDigits)
        {
            return DecimalDigits(peakPower, availableDigits);
        }

        public static int EnergyDecimalDigits(double peakPower, UnitPower powerUnit, double energyKWh, UnitEnergy energyUnit, int availableDigits)
        {
            double etot20akWh = Etot20akWh(peakPower, powerUnit);
            // The field is sized for the larger of the 20-year estimate and the given energy, so
            // it fits whichever is bigger.
            return EnergyDecimalDigits(etot20akWh >= energyKWh ? etot20akWh : energyKWh, energyUnit, availableDigits);
        }

        public static int EnergyDecimalDigits(double energyKWh, UnitEnergy energyUnit, int availableDigits)
        {
            return DecimalDigits(energyKWh * EnergykWhToEnergyUnitFactor(energyUnit), availableDigits);
        }

        public static int CO2DecimalDigits(double peakPower, UnitPower powerUnit, double producedEnergyKWh, UnitMass co2Unit, double co2FactorKgPerKWh, int availableDigits)
        {
            double etot20akWh = Etot20akWh(peakPower, powerUnit);
            return CO2DecimalDigits(etot20akWh >= producedEnergyKWh ? etot20akWh : producedEnergyKWh, co2Unit, co2FactorKgPerKWh, availableDigits);
        }

        public static int CO2DecimalDigits(double energyKWh, UnitMass co2Unit, double co2FactorKgPerKWh, int availableDigits)
        {
            // The mass shown is the energy times the factor in kg per kWh, converted to the chosen
            // mass unit.
            return DecimalDigits(co2FactorKgPerKWh * energyKWh * MasskgToMassUnitFactor(co2Unit), availableDigits);
        }

        public static int EdayDecimalDigits(double peakPower, UnitPower powerUnit, UnitEnergy eDayUnit, int availableDigits)
        {
            return DecimalDigits(EdaykWh(peakPower, powerUnit) * EnergykWhToEnergyUnitFactor(eDayUnit), availableDigits);
        }

        public static double Etot20akWh(double peakPower, UnitPower powerUnit)
        {
            double peakPowerkW = peakPower * PowerTokWFactor(powerUnit);
            // This is 1200 per kW per year over 20 years. For example, 5000 W gives 5 kW, and 1200
            // × 5 × 20 = 120000 kWh.
            return SPEC_ETOTAL_YEAR * peakPowerkW * 20;
        }

        public static double EdaykWh(double peakPower, UnitPower powerUnit)
        {
            double peakPowerkW = peakPower * PowerTokWFactor(powerUnit);
            // For example, 5000 W gives 10 × 5 = 50 kWh.
            return SPEC_EDAY * peakPowerkW;
        }

        public static int DecimalDigits(double value, int availableDigits)
        {
            if (availableDigits < 0)
                throw new System.ArgumentOutOfRangeException("fieldDigits");
            // The value is rounded half away from zero before counting, so 9.5 counts as 10, which
            // has two digits.
            int integral = (int)System.Math.Round(value, 0, System.MidpointRounding.AwayFromZero);

            int digits = availableDigits - IntegralDigits(integral);
            // With no integral digits, one place is kept for a leading zero, so 0.4 with 6
            // available gives 5. By contrast, 123.4 gives 6 − 3 = 3, and 1234567 gives −1, a
            // negative result.
            if ((digits == availableDigits) && (digits > 0))
            {
                digits--;
            }

            return digits;
        }

        static int IntegralDigits(int value)
        {
            bool hasMinus = value < 0;
            value = System.Math.Abs(value);
            int digits = 0;
            // Decimal digits are counted by dividing by SPEC_EDAY, which is 10. Zero has no digits
            // and a minus sign adds one, so −45 counts 3. int.MinValue makes Math.Abs throw
            // OverflowException.
            for (; value > 0; value /= SPEC_EDAY)
            {
                digits++;
            }

            if (hasMinus)
            {
                digits++;
            }

            return digits;
        }

        /// <summary>
        /// PowerTokWFactor, EnergyTokWhFactor, MassTokgFactor and VelocityTomsFactor convert into
        /// the base unit, and the matching …ToUnitFactor methods below are their inverses. For
        /// example, W to kW is 0.001 and kW to W is 1000.
        /// </summary>
        public static double PowerTokWFactor(UnitPower powerUnit)
        {
            double factor = 0.0;
            switch (powerUnit)
            {
                case UnitPower.W: factor = 0.001; break;
                case UnitPower.kW: factor = 1; break;
                default:
                    throw new System.ArgumentOutOfRangeException("powerUnit");
            }

            return factor;
        }

        public static double EnergyTokWhFactor(UnitEnergy energyUnit)
        {
            double factor = 0.0;
            switch (energyUnit)
            {
                case UnitEnergy.kWh: factor = 1; break;
                case UnitEnergy.MWh: factor = 1000; break;
                default:
                    throw new System.ArgumentOutOfRangeException("energyUnit");
            }

            return factor;
        }

        public static double MassTokgFactor(UnitMass massUnit)
        {
            double factor = 0.0;
            switch (massUnit)
            {
                case UnitMass.kg: factor = 1; break;
                case UnitMass.t: factor = 1000; break;
                default:
                    throw new System.ArgumentOutOfRangeException("massUnit");
            }

            return factor;
        }

        public static double EnergykWhToEnergyUnitFactor(UnitEnergy energyUnit)
        {
            double factor = 0.0;
            switch (energyUnit)
            {
                case UnitEnergy.MWh: factor = 0.001; break;
                case UnitEnergy.kWh: factor = 1; break;
                default:
                    throw new System.ArgumentOutOfRangeException("energyUnit");
            }

            return factor;
        }

        public static double PowerkWToPowerUnitFactor(UnitPower powerUnit)
        {
            double factor = 0.0;
            switch (powerUnit)
            {
                case UnitPower.W: factor = 1000; break;
                case UnitPower.kW: factor = 1; break;
                default:
                    throw new System.ArgumentOutOfRangeException("powerUnit");
            }

            return factor;
        }

        public static double MasskgToMassUnitFactor(UnitMass massUnit)
        {
            double factor = 0.0;
            switch (massUnit)
            {
                case UnitMass.kg: factor = 1; break;
                case UnitMass.t: factor = 0.001; break;
                default:
                    throw new System.ArgumentOutOfRangeException("massUnit");
            }

            return factor;
        }

        public static double VelocityTomsFactor(UnitVelocity velUnit)
        {
            double factor;
            switch (velUnit)
            {
                case UnitVelocity.m_per_s: factor = 1; break;
                // km/h to m/s is 1000/3600, about 0.2778, and the inverse below is 3.6.
                case UnitVelocity.km_per_h: factor = 1000.0 / 3600; break;
                default:
                    throw new System.ArgumentOutOfRangeException("velUnit");
            }

            return factor;
        }

        public static double VelocitymsToVelocityUnitFactor(UnitVelocity velUnit)
        {
            double factor;
            switch (velUnit)
            {
                case UnitVelocity.m_per_s: factor = 1; break;
                case UnitVelocity.km_per_h: factor = 3600.0 / 1000; break;
                default:
                    throw new System.ArgumentOutOfRangeException("velUnit");
            }

            return factor;
        }

        public static int ValidDecimalPlace(int realDecPlace, int availableDecPlace, double unitFactor)
        {
            if (realDecPlace < 0)
                throw new System.ArgumentOutOfRangeException("realDecPlace");
            if (availableDecPlace < 0)
                throw new System.ArgumentOutOfRangeException("availableDecPlace");
            int validDec;
            // A factor that isn't a power of ten, such as 3.6, keeps all available places.
            if (IsPow10(unitFactor) == false)
            {
                validDec = availableDecPlace;
            }
            else
            {
                // This is the finest step in the display unit. For example, factor 1000 with 2
                // real places gives 10, so no places remain. A step below 1 yields the number of
                // places needed to show it, capped at availableDecPlace.
                double dValue = System.Math.Pow(10.0, -(realDecPlace)) * unitFactor;
                if (dValue >= 1.0)
                {
                    validDec = 0;
                }
                else
                {
                    validDec = (int)System.Math.Log10(1 / dValue);
                    validDec = validDec <= availableDecPlace ? validDec : availableDecPlace;
                }
            }
            return validDec;
        }

        public static bool IsPow10(double value)
        {
            // The logarithm is truncated toward zero and the rebuilt power is compared exactly.
            // For example, 1000 passes, while 250 gives 2, rebuilds 100 and fails.
            int pow = (int)System.Math.Log10(value);
            double roundedValue = System.Math.Pow(10.0, pow);
            roundedValue = System.Math.Round(roundedValue, 12);
            return value == roundedValue;
        }

        public static void CalcScaling(double factor, bool upscale, ref XC4ScaleParam scaleParam)
        {
            if (scaleParam == null)
            {
                throw new System.ArgumentNullException("scaleParam");
            }

            ScalingParamCalculator calc = new ScalingParamCalculator();
            calc.AutoScale(factor, upscale);
            // Only ScaleFactor and ShiftNum are written, and Offset keeps its value.
            scaleParam.ScaleFactor = calc.ScaleFactor;
            scaleParam.ShiftNum = calc.ShiftNum;
        }

        public static int XC4DotPos(int digits, int decPlace)
        {
            if (digits < 0)
            {
                throw new System.ArgumentOutOfRangeException("digits");
            }

            if (decPlace < 0)
            {
                throw new System.ArgumentOutOfRangeException("decPlace");
            }

            if (decPlace >= digits)
            {
                throw new System.ArgumentException("decPlace >= digits");
            }

            // The bit index counts from digits − decPlace − 1. For example, 6 digits with 2
            // decimal places gives index 3 and mask 8, and no decimal places gives 0.
            int dotPos = decPlace > 0 ? digits - decPlace - 1 : 0xff;
            int xc4DotPos = 0;
            if (dotPos != 0xff)
            {
                xc4DotPos = (int)System.Math.Pow(2, dotPos);
            }

            return xc4DotPos;
        }

        public static int XC4DotPos(int[] dotDigits)
        {
            if (dotDigits == null)
            {
                throw new System.ArgumentNullException("dotDigits");
            }

            if (dotDigits.Length == 0)
            {
                return 0;
            }

            int xc4DotPos = 0;
            foreach (int dotDigit in dotDigits)
            {
                // Each entry sets one bit, so {1, 3} gives 2 + 8 = 10. A repeated entry is added
                // twice, so {1, 1} gives 4.
                xc4DotPos += (int)System.Math.Pow(2, dotDigit);
            }

            return xc4DotPos;
        }
    }
}
