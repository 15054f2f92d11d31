/*
 * Models a measured quantity as a variable type plus a unit enum value. Subclasses add display
 * layout, protocol field data, fixed-position reader data, or a link to the source variable a
 * value is derived from. The base constructor asks UnitTable.UnitType which enum type the variable
 * type needs and rejects any other unit, so every instance carries a matching unit. Each concrete
 * subclass implements UnitFactor. It first checks that the target unit has the same enum type,
 * then multiplies a GeneralCalculator factor from its own unit to an intermediate unit by one from
 * that unit to the target. Power density and temperature return 1 instead.
 */
using System;

using DALNOVAN.Calc;

namespace DALNOVAN.Measurement
    {
    ////////////////////////////////////////////////////////////////////////////
    // 
    // MeasuredVariable Class. 
    // Minimum information which is required for a calculation.
    //
    // NOTE: The used unit influences the calculation result.
    // 
    public class MeasuredVariable
        {
        public MeasuredVariableType VarType { get; private set; }
        /// <summary>
        /// Typed as Enum so one property can hold a value of any unit enum; subclasses cast it back
        /// to the concrete enum when they compute factors.
        /// </summary>
        public Enum                 Unit    { get; private set; }


        /// <summary>
        /// unit.GetType() must equal the type returned by UnitTable.UnitType. For example, Power
        /// needs a UnitPower value, and anything else throws ArgumentException. A variable type
        /// that UnitTable has no case for throws NotImplementedException before this comparison.
        /// </summary>
        public MeasuredVariable (MeasuredVariableType varType, Enum unit)
            {
            //
            // Check Type of unit
            //
            if (UnitTable.UnitType (varType) != unit.GetType ())
                throw new ArgumentException ("unit");

            //
            // Store Member variables
            //
            VarType = varType;
            Unit    = unit;
            }
        }


    ////////////////////////////////////////////////////////////////////////////
    // 
    // DisplayVariable Class. Contains number of digits to be displayed.
    //
    // 
    public class DisplayVariable : MeasuredVariable
        {
        public int Digits           { get; protected set; }
        public int DecimalDigits    { get; protected set; }
        public int Line             { get; protected set; }

        /// <summary>
        /// Digits, decimal digits and line are stored as given without range checks; only the unit
        /// is validated, by the base constructor.
        /// </summary>
        public DisplayVariable (MeasuredVariableType varType, 
                                Enum unit, 
                                int digits, 
                                int decimalDigits, 
                                int line) 
                             : base (varType, unit)
            {
            Digits          = digits;
            DecimalDigits   = decimalDigits;

            Line            = line;
            }
        }


    ////////////////////////////////////////////////////////////////////////////
    //
    // SolarProtocolVariable Class
    // 
    // 
    internal abstract class SolarProtocolVariable : MeasuredVariable
        {        
        /// <summary>
        /// EField is the only property here with a public setter, so it can change after
        /// construction; DecPlace is set only by the constructor or subclasses.
        /// </summary>
        public int EField       { get; set; }
        public int DecPlace     { get; protected set; }

        public SolarProtocolVariable (MeasuredVariableType varType, Enum unit, int eField, int decPlace) : base (varType, unit)
            {
            EField      = eField;
            DecPlace    = decPlace;
            }

        /// <summary>
        /// Returns the multiplier that turns a value expressed in Unit into toUnit; toUnit must be
        /// of the same enum type as Unit or the override throws.
        /// </summary>
        public abstract double UnitFactor (Enum toUnit);
        }


    // Energy
    // Power
    // Mass
    internal class SolarProtVarEnergy : SolarProtocolVariable
        {
        /// <summary>
        /// Taking UnitEnergy here fixes the unit enum at compile time, but the base constructor
        /// still checks that varType calls for UnitEnergy.
        /// </summary>
        public SolarProtVarEnergy (MeasuredVariableType varType, UnitEnergy unit, int eField, int decPlace) : base (varType, unit, eField, decPlace)
            {
            }

        /// <summary>
        /// If the factor from Unit to the intermediate unit is a and the factor from there to
        /// toUnit is b, a value v in Unit becomes v * a * b in toUnit. The power and mass classes
        /// below follow the same pattern with their own factor pairs.
        /// </summary>
        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitEnergy))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.EnergyTokWhFactor ((UnitEnergy)Unit) * 
                   GeneralCalculator.EnergykWhToEnergyUnitFactor ((UnitEnergy)toUnit);
            }
        }

    internal class SolarProtVarPower : SolarProtocolVariable
        {
        public SolarProtVarPower (MeasuredVariableType varType, UnitPower unit, int eField, int decPlace) : base (varType, unit, eField, decPlace)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitPower))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.PowerTokWFactor ((UnitPower)Unit) * 
                   GeneralCalculator.PowerkWToPowerUnitFactor ((UnitPower)toUnit);
            }
        }

    internal class SolarProtVarMass : SolarProtocolVariable
        {
        public SolarProtVarMass (MeasuredVariableType varType, UnitMass unit, int eField, int decPlace) : base (varType, unit, eField, decPlace)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitMass))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.MassTokgFactor ((UnitMass)Unit) * 
                   GeneralCalculator.MasskgToMassUnitFactor ((UnitMass)toUnit);
            }
        }


    ////////////////////////////////////////////////////////////////////////////
    //
    // FixedPosVariable Class
    // 
    // 
    internal abstract class FixedPosVariable : SolarProtocolVariable
        {
        public int Digits       { get; protected set; }
        public int Position     { get; protected set; }

        /// <summary>
        /// The argument order here is decPlace, digits, position, eField, and it is handed to the
        /// base as eField, decPlace. Callers must follow this order, not the base's.
        /// </summary>
        public FixedPosVariable (MeasuredVariableType   varType, 
                                 Enum                   unit, 
                                 int                    decPlace, 
                                 int                    digits, 
                                 int                    position,
                                 int                    eField) 
                              : base (varType, unit, eField, decPlace)
            {
            Digits      = digits;
            Position    = position;
            }
        }

    // Energy
    // Power
    // Power Density
    // Mass
    // Velocity
    // Temperature
    internal class FixedPosVariableEnergy : FixedPosVariable
        {
        public FixedPosVariableEnergy ( MeasuredVariableType varType, 
                                        UnitEnergy unit, 
                                        int decPlace, 
                                        int digits, 
                                        int position,
                                        int eField) 
                                    : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitEnergy))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.EnergyTokWhFactor ((UnitEnergy)Unit) * GeneralCalculator.EnergykWhToEnergyUnitFactor ((UnitEnergy)toUnit);
            }
        }

    internal class FixedPosVariablePower : FixedPosVariable
        {
        public FixedPosVariablePower (MeasuredVariableType varType, 
                                      UnitPower unit, 
                                      int decPlace, 
                                      int digits, 
                                      int position,
                                      int eField) 
                                   : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitPower))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.PowerTokWFactor ((UnitPower)Unit) * GeneralCalculator.PowerkWToPowerUnitFactor ((UnitPower)toUnit);
            }
        }

    internal class FixedPosVariableMass : FixedPosVariable
        {
        public FixedPosVariableMass (MeasuredVariableType varType, 
                                     UnitMass unit, 
                                     int decPlace, 
                                     int digits, 
                                     int position,
                                     int eField) 
                                  : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitMass))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.MassTokgFactor ((UnitMass)Unit) * GeneralCalculator.MasskgToMassUnitFactor ((UnitMass)toUnit);
            }
        }

    internal class FixedPosVariablePowerDensity : FixedPosVariable
        {
        public FixedPosVariablePowerDensity (MeasuredVariableType varType,
                                     UnitPowerDensity unit,
                                     int decPlace,
                                     int digits,
                                     int position,
                                     int eField)
                                  : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        /// <summary>
        /// Power density has no conversion: any UnitPowerDensity target yields 1 and the value is
        /// used unchanged.
        /// </summary>
        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitPowerDensity))
                throw new ArgumentException ("toUnit");
            
            return 1;
            }
        }

    internal class FixedPosVariableTmp : FixedPosVariable
        {
        public FixedPosVariableTmp (MeasuredVariableType varType, 
                                     UnitTmp unit, 
                                     int decPlace, 
                                     int digits, 
                                     int position,
                                     int eField) 
                                  : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        /// <summary>
        /// Temperature is not converted: any UnitTmp target yields 1, so a value keeps its number
        /// whatever UnitTmp member is requested.
        /// </summary>
        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitTmp))
                throw new ArgumentException ("toUnit");

            return 1;
            }
        }

    internal class FixedPosVariableVelocity : FixedPosVariable
        {
        public FixedPosVariableVelocity (MeasuredVariableType varType, 
                                     UnitVelocity unit, 
                                     int decPlace, 
                                     int digits, 
                                     int position,
                                     int eField) 
                                  : base (varType, unit, decPlace, digits, position, eField)
            {
            }

        /// <summary>
        /// Converts through an intermediate velocity unit in the same two-factor way as energy,
        /// power and mass.
        /// </summary>
        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitVelocity))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.VelocityTomsFactor ((UnitVelocity)Unit) * GeneralCalculator.VelocitymsToVelocityUnitFactor ((UnitVelocity)toUnit);    
            }
        }


    ////////////////////////////////////////////////////////////////////////////
    //
    // DerivedVariable Class
    // 
    // Derived Variables must have all information which would otherwise come from 
    // the Solar protocol. 
    // Derived from other variable, which itself derived from device-protocol.
    // 
    // Mass, Energy
    // 
    internal abstract class DerivedVariable : MeasuredVariable
        {
        public double               Factor  { get; protected set; }
        public MeasuredVariable     Source  { get; protected set; }

        /// <summary>
        /// Factor is stored as given, with no check for zero or negative values; only the source is
        /// required.
        /// </summary>
        public DerivedVariable (MeasuredVariableType varType, 
                                Enum unit, 
                                MeasuredVariable source, 
                                double factor) : base (varType, unit)
            {
            // The base constructor's unit check runs before this line, so a mismatched unit throws
            // ArgumentException even when source is also null.
            if (source == null)
                throw new ArgumentNullException ("source");

            Factor = factor;
            Source = source;
            }

        /// <summary>
        /// Declared again here because DerivedVariable does not inherit from SolarProtocolVariable;
        /// the mass and energy subclasses below implement it with the same two-factor product.
        /// </summary>
        public abstract double UnitFactor (Enum toUnit);
        }

    internal class DerivedVariableMass : DerivedVariable
        {
        public DerivedVariableMass (MeasuredVariableType varType, 
                                    UnitMass unit, 
                                    MeasuredVariable source, 
                                    double factor) : base (varType, unit, source, factor)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof (UnitMass))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.MassTokgFactor ((UnitMass)Unit) * 
                   GeneralCalculator.MasskgToMassUnitFactor ((UnitMass)toUnit);
            }
        }

    internal class DerivedVariableEnergy : DerivedVariable
        {
        public DerivedVariableEnergy (MeasuredVariableType varType, 
                                      UnitEnergy unit, 
                                      MeasuredVariable source, 
                                      double factor) : base (varType, unit, source, factor)
            {
            }

        public override double UnitFactor (Enum toUnit)
            {
            if (toUnit.GetType() != typeof(UnitEnergy))
                throw new ArgumentException ("toUnit");

            return GeneralCalculator.EnergyTokWhFactor ((UnitEnergy)Unit) * 
                   GeneralCalculator.EnergykWhToEnergyUnitFactor ((UnitEnergy)toUnit);
            }
        }
    }
