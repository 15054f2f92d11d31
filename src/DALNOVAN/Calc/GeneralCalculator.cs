using System;
using System.Linq;

using DALNOVAN.Measurement;

namespace DALNOVAN.Calc
{
  /// <summary>
  /// Static helpers that size display fields (decimal places for power, energy, CO2 and daily
  /// energy), convert between units, and derive the device's integer scale, shift and dot-position
  /// values.
  /// </summary>
  static class GeneralCalculator
  {
    #region constant

    /// <summary>
    /// Assumed yearly yield per kW of peak power; see Etot20akWh for its use over 20 years.
    /// </summary>
    public const Int32 SPEC_ETOTAL_YEAR = 1200;
    /// <summary>
    /// Assumed daily yield per kW of peak power; see EdaykWh.
    /// </summary>
    public const Int32 SPEC_EDAY = 10;

    #endregion

    #region public method for DALNOVAN config

    /// <summary>
    /// Calculate the required number of decimal places of power fields 
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="availableDigits">number of digits of the device field</param>
    /// <returns>The required number of decimal places of the power fields</returns>
    public static int PowerDecimalDigits(double peakPower, int availableDigits)
    {
      return DecimalDigits(peakPower, availableDigits);
    }

    /// <summary>
    /// Calculate the required number of decimal places of energy
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="powerUnit">selected power unit for peakPower</param>
    /// <param name="energyKWh">energy value in [kWh] unit</param>
    /// <param name="energyUnit">selected energy unit for energyKWh</param>
    /// <param name="availableDigits">available number of digits in the target field</param>
    /// <returns>The required number of decimal places of energy fields</returns>
    public static int EnergyDecimalDigits(double peakPower, UnitPower powerUnit, double energyKWh, UnitEnergy energyUnit, int availableDigits)
    {
      // The field must hold whichever is larger, the 20-year spec total or the energy already
      // given, so the digit count is sized for the bigger value.
      double spec20a = Etot20akWh(peakPower, powerUnit);
      return EnergyDecimalDigits(spec20a >= energyKWh ? spec20a : energyKWh,
          energyUnit, availableDigits);
    }

    /// <summary>
    /// Calculate the required number of decimal places of energy
    /// </summary>
    /// <param name="energyKWh">energy value in [kWh] unit</param>
    /// <param name="energyUnit">selected energy unit for energyKWh</param>
    /// <param name="availableDigits">available number of digits in the target field</param>
    /// <returns>The required number of decimal places of energy fields</returns>
    public static int EnergyDecimalDigits(double energyKWh, UnitEnergy energyUnit, int availableDigits)
    {
      return DecimalDigits(energyKWh * EnergykWhToEnergyUnitFactor(energyUnit), availableDigits);
    }

    /// <summary>
    /// Calculate the required number of decimal places of energy
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="powerUnit">selected power unit for peakPower</param>
    /// <param name="producedEnergyKWh">produced in the past in [kWh] unit</param>
    /// <param name="co2Unit">selected C02 mass unit</param>
    /// <param name="co2FactorKgPerKWh">C02 factor in [kg/kWh] unit</param>
    /// <param name="availableDigits">available number of digits in the target field</param>
    /// <returns>The required number of decimal places of energy fields</returns>
    public static int CO2DecimalDigits(double peakPower, UnitPower powerUnit,
      double producedEnergyKWh, UnitMass co2Unit, double co2FactorKgPerKWh, int availableDigits)
    {
      // As for energy, the CO2 field is sized from the larger of the 20-year spec energy and the
      // energy already produced.
      double spec20a = Etot20akWh(peakPower, powerUnit);
      return CO2DecimalDigits(spec20a >= producedEnergyKWh ? spec20a : producedEnergyKWh,
          co2Unit, co2FactorKgPerKWh, availableDigits);
    }

    /// <summary>
    /// Calculate the required number of decimal places of C02
    /// </summary>
    /// <param name="energyKWh">energy value in [kWh] unit</param>
    /// <param name="co2Unit">selected C02 mass unit</param>
    /// <param name="co2FactorKgPerKWh">C02 factor in [kg/kWh] unit</param>
    /// <param name="availableDigits">available number of digits in the target field</param>
    /// <returns>The required number of decimal places of energy fields</returns>
    public static int CO2DecimalDigits(double energyKWh,
        UnitMass co2Unit, double co2FactorKgPerKWh, int availableDigits)
    {
      // Converts kWh to kg of CO2, then into the chosen mass unit; e.g. 1000 kWh at 0.5 kg/kWh in
      // t gives 0.5.
      return DecimalDigits(co2FactorKgPerKWh * energyKWh * MasskgToMassUnitFactor(co2Unit), availableDigits);
    }

    /// <summary>
    /// Calculate the required number of decimal places of energy
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="powerUnit">selected power unit for peakPower</param>
    /// <param name="eDayUnit">type of eDay unit</param>
    /// <param name="availableDigits">available number of digits in the target field</param>
    /// <returns>The required number of decimal places of energy fields</returns>
    public static int EdayDecimalDigits(double peakPower, UnitPower powerUnit, UnitEnergy eDayUnit, int availableDigits)
    {
      return DecimalDigits(EdaykWh(peakPower, powerUnit) * EnergykWhToEnergyUnitFactor(eDayUnit), availableDigits);
    }

    /// <summary>
    /// Calculate the etot 20a spec value in [kWh]
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="powerUnit">selected power unit for peakPower</param>
    /// <returns>value in [kWh]</returns>
    public static double Etot20akWh(double peakPower, UnitPower powerUnit)
    {
      // Brings the peak power to kW first, so W and kW inputs give the same result.
      double peakPowerkW = peakPower * PowerTokWFactor(powerUnit);

      // Example: 5 kW gives 1200 * 5 * 20 = 120000 kWh.
      return SPEC_ETOTAL_YEAR * peakPowerkW * 20.0;
    }

    /// <summary>
    /// Calculate the eday spec value in [kWh]
    /// </summary>
    /// <param name="peakPower">peak power in selected unit</param>
    /// <param name="powerUnit">selected power unit for peakPower</param>
    /// <returns>value in [kWh]</returns>
    public static double EdaykWh(double peakPower, UnitPower powerUnit)
    {
      double peakPowerkW = peakPower * PowerTokWFactor(powerUnit);

      // Example: 5 kW gives 10 * 5 = 50 kWh per day.
      return SPEC_EDAY * peakPowerkW;
    }

    /// <summary>
    /// Calculate the minimum required number of decimal digits 
    /// </summary>
    /// <param name="value">value to be displayed in the target field</param>
    /// <param name="availableDigits">available number of digits in the taget field</param>
    public static int DecimalDigits(double value, int availableDigits)
    {
      if (availableDigits < 0)
        throw new ArgumentOutOfRangeException("fieldDigits");

      // Rounds to the nearest integer, halves away from zero, so 9.5 already counts as two digits
      // (10). The Int32 cast needs the value to fit in an Int32.
      int integeredValue = (Int32)Math.Round(value, 0, MidpointRounding.AwayFromZero);

      // Example: 123.6 in a 5-digit field rounds to 124, which has 3 integer digits, leaving 2
      // decimal places. The result goes negative when the value has more integer digits than the
      // field.
      int requiredDigits = availableDigits - IntegralDigits(integeredValue);

      // A value that rounds to 0 has no integer digits. One place is kept back so a leading zero
      // still fits, e.g. 0.4 in a 5-digit field gives 4, not 5.
      if (requiredDigits == availableDigits && availableDigits > 0)
        requiredDigits--;

      return requiredDigits;
    }

    /// <summary>
    /// Calculate the integral part digits of the value
    /// </summary>
    /// <param name="value">integral value</param>
    /// <returns>The number of digits in the integral part</returns>
    static int IntegralDigits(int value)
    {
      // Counts the decimal digits of the magnitude, plus one place for a minus sign; 0 gives 0 and
      // -42 gives 3.
      bool bNagative = value < 0;
      int count = 0;
      value = Math.Abs(value);

      while (value > 0)
      {
        count++;
        value /= 10;
      }

      if (bNagative)
        count++;

      return count;
    }

    #endregion

    #region public method for DALNOVAN scaling

    #region unit factor

    public static double PowerTokWFactor(UnitPower powerUnit)
    {
      double factor;

      switch (powerUnit)
      {
        case UnitPower.W:
          factor = 0.001;
          break;
        case UnitPower.kW:
          factor = 1.0;
          break;
        default:
          throw new ArgumentOutOfRangeException("powerUnit");
      }

      return factor;
    }

    public static double EnergyTokWhFactor(UnitEnergy energyUnit)
    {
      double factor;

      switch (energyUnit)
      {
        case UnitEnergy.kWh:
          factor = 1.0;
          break;
        case UnitEnergy.MWh:
          factor = 1000.0;
          break;
        case UnitEnergy.Wh:
          factor = 0.001;
          break;
        default:
          throw new ArgumentOutOfRangeException("energyUnit");
      }

      return factor;
    }

    public static double MassTokgFactor(UnitMass massUnit)
    {
      double factor;

      switch (massUnit)
      {
        case UnitMass.kg:
          factor = 1.0;
          break;
        case UnitMass.t:
          factor = 1000.0;
          break;
        default:
          throw new ArgumentOutOfRangeException("massUnit");
      }

      return factor;
    }

    public static double EnergykWhToEnergyUnitFactor(UnitEnergy energyUnit)
    {
      double factor;

      switch (energyUnit)
      {
        case UnitEnergy.MWh:
          factor = 0.001;
          break;
        case UnitEnergy.kWh:
          factor = 1.0;
          break;
        case UnitEnergy.Wh:
          factor = 1000.0;
          break;
        default:
          throw new ArgumentOutOfRangeException("energyUnit");
      }

      return factor;
    }

    public static double PowerkWToPowerUnitFactor(UnitPower powerUnit)
    {
      double factor;

      switch (powerUnit)
      {
        case UnitPower.W:
          factor = 1000.0;
          break;
        case UnitPower.kW:
          factor = 1.0;
          break;
        default:
          throw new ArgumentOutOfRangeException("powerUnit");
      }

      return factor;
    }

    public static double MasskgToMassUnitFactor(UnitMass massUnit)
    {
      double factor;

      switch (massUnit)
      {
        case UnitMass.kg:
          factor = 1.0;
          break;
        case UnitMass.t:
          factor = 0.001;
          break;
        default:
          throw new ArgumentOutOfRangeException("massUnit");
      }

      return factor;
    }

    public static double VelocityTomsFactor(UnitVelocity velUnit)
    {
      double factor;

      switch (velUnit)
      {
        case UnitVelocity.m_per_s:
          factor = 1.0;
          break;
        case UnitVelocity.km_per_h:
          // Converts km/h to m/s (1 km/h = 1/3.6 m/s).
          factor = 1.0 / 3.6;    // = 0.2777
          break;
        default:
          throw new ArgumentOutOfRangeException("velUnit");
      }
      return factor;
    }

    public static double VelocitymsToVelocityUnitFactor(UnitVelocity velUnit)
    {
      double factor;

      switch (velUnit)
      {
        case UnitVelocity.m_per_s:
          factor = 1.0;
          break;
        case UnitVelocity.km_per_h:
          factor = 3.6;
          break;
        default:
          throw new ArgumentOutOfRangeException("velUnit");
      }
      return factor;
    }

    #endregion

    /// <summary>
    /// Calculate the available decimal place of the target field
    /// </summary>
    /// <param name="realDecPlace">real decimal places of the value</param>
    /// <param name="availableDecPlace">available decimal places of the target field</param>
    /// <param name="unitFactor">unit factor</param>
    /// <returns>the availabel decimal places</returns>
    public static int ValidDecimalPlace(int realDecPlace, int availableDecPlace, double unitFactor)
    {
      if (realDecPlace < 0)
        throw new ArgumentOutOfRangeException("realDecPlace");
      if (availableDecPlace < 0)
        throw new ArgumentOutOfRangeException("availableDecPlace");

      Int32 validPlace;
      // Factors that are not powers of ten cannot be matched by shifting the decimal point, so all
      // available places are kept.
      if (!IsPow10(unitFactor))
      {
        validPlace = availableDecPlace;
      }
      else
      {
        // Size of one step of the last shown digit after the unit change, e.g. 3 places times a
        // factor of 1000 gives 1, so no decimal place is left; 3 places times 0.001 gives 1e-6, so
        // 6 places, capped at availableDecPlace.
        double smallestUnit = Math.Pow(10.0, -realDecPlace) * unitFactor;

        if (smallestUnit >= 1.0)
          validPlace = 0;
        else
        {
          validPlace = (Int32)Math.Log10(1.0 / smallestUnit);
          validPlace = validPlace <= availableDecPlace ? validPlace : availableDecPlace;
        }
      }

      return validPlace;
    }

    /// <summary>
    /// Judge the value is the power of 10 or not
    /// </summary>
    /// <param name="value">value(double)</param>
    /// <returns>true is pow of 10 and false is not</returns>
    public static bool IsPow10(double value)
    {
      Int32 logInt = (Int32)Math.Log10(value);

      double powerVal = Math.Pow(10.0, logInt);
      // Rounding to 12 places makes negative powers such as 0.001 compare equal despite
      // floating-point error.
      powerVal = Math.Round(powerVal, 12);

      return value == powerVal;
    }

    /// <summary>
    /// Calculate the scaling param
    /// </summary>
    /// <param name="factor">scaling factor</param>
    /// <param name="scaleParam">scale param of dalnovan</param>
    public static void CalcScaling(double factor, bool upscale, ref XC4ScaleParam scaleParam)
    {
      if (scaleParam == null)
        throw new ArgumentNullException("scaleParam");

      // A new calculator each call, so the default error range always applies at the start.
      ScalingParamCalculator scaling = new ScalingParamCalculator();
      scaling.AutoScale(factor, upscale);

      scaleParam.ScaleFactor = scaling.ScaleFactor;
      scaleParam.ShiftNum = scaling.ShiftNum;
    }

    /// <summary>
    /// Calculate the DALNOVAN dot position param
    /// </summary>
    /// <param name="digits">total digits of display</param>
    /// <param name="decPlace">available decimal digits of display</param>
    public static Int32 XC4DotPos(Int32 digits, Int32 decPlace)
    {
      if (digits < 0)
        throw new ArgumentOutOfRangeException("digits");
      if (decPlace < 0)
        throw new ArgumentOutOfRangeException("decPlace");
      if(decPlace >= digits)
        throw new ArgumentException("decPlace >= digits");

      // Bit n marks the dot after digit n counted from the right end; e.g. 6 digits with 2 decimal
      // places gives bit 3, value 8. With no decimal places no bit is set and the result is 0.
      Int32 regVal = (decPlace > 0) ? digits - decPlace - 1 : 255;
      Int32 bitVal = 0;

      if (regVal != 255)
        bitVal = (Int32)Math.Pow(2.0, regVal);

      return bitVal;
    }

    /// <summary>
    /// Calculate the DALNOVAN dot position param
    /// </summary>
    /// <param name="dotDigits">position number from right end</param>
    public static Int32 XC4DotPos(Int32[] dotDigits)
    {
      if (dotDigits == null)
        throw new ArgumentNullException("dotDigits");

      if (dotDigits.Length == 0)
        return 0;

      Int32 bitVal = 0;
      // Each position adds its bit, e.g. {1, 3} gives 2 + 8 = 10. A repeated position is added
      // twice, so it does not act as a single set bit.
      foreach (Int32 p in dotDigits)
        bitVal += (Int32)Math.Pow(2.0, p);

      return bitVal;
    }
    #endregion
  }
}
