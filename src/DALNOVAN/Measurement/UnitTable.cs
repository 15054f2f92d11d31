/*
 * Maps each measured variable type to the enum type its unit must have, parses unit names back
 * into enum values, and looks up localized display names in a ResourceManager. MeasuredVariable's
 * constructor relies on UnitType to validate units. Missing resources are handled in two ways: a
 * variable type without a name throws, while a unit without a name gets an empty string.
 */
using System;
using System.Resources;

namespace DALNOVAN.Measurement
    {
    ////////////////////////////////////////////////////////////////////////////
    // 
    // Retrieve Type from Unit type
    //
    // 
    internal static class UnitTable
        {
        /// <summary>
        /// Power and PowerConsumed share UnitPower, the four energy types share UnitEnergy, and
        /// both temperature types share UnitTmp. Any value without a case throws
        /// NotImplementedException, which surfaces through the MeasuredVariable constructor.
        /// </summary>
        public static Type UnitType (MeasuredVariableType varType)
            {
            switch (varType)
                {
                case MeasuredVariableType.Power:
                    return typeof (UnitPower);

                case MeasuredVariableType.EnergyTotal:
                case MeasuredVariableType.EnergyDay:
                case MeasuredVariableType.EnergyMonth:
                case MeasuredVariableType.EnergyYear:
                    return typeof (UnitEnergy);

                case MeasuredVariableType.CO2:
                    return typeof (UnitMass);                

                case MeasuredVariableType.None:
                    return typeof(UnitNone);

                case MeasuredVariableType.IntSol:
                    return typeof (UnitPowerDensity);

                case MeasuredVariableType.TmpMdul:
                case MeasuredVariableType.TmpAmb:
                    return typeof (UnitTmp);

                case MeasuredVariableType.WindVel:
                    return typeof(UnitVelocity);

                case MeasuredVariableType.PowerConsumed:
                    return typeof(UnitPower);

                default:
                    throw new NotImplementedException();
                }
            }
        }


    ////////////////////////////////////////////////////////////////////////////
    //
    // Conversion Helper: Unit::String->Unit
    // NOTE: Should be used with readback from display only.
    // 
    // 
    internal static class UnitConverter
        {
        /// <summary>
        /// Enum.Parse matches member names case-sensitively and throws for an unknown name. A
        /// numeric string is accepted as the underlying value even if no member has it. The other
        /// three parsers behave the same way.
        /// </summary>
        public static UnitEnergy ToUnitEnergy (string unit)
            {
            return (UnitEnergy)Enum.Parse (typeof (UnitEnergy), unit);
            }

        public static UnitPower ToUnitPower (string unit)
            {
            return (UnitPower)Enum.Parse (typeof (UnitPower), unit);
            }

        public static UnitMass ToUnitMass (string unit)
            {
            return (UnitMass)Enum.Parse (typeof (UnitMass), unit);
            }

        public static UnitPowerDensity ToUnitPowerDensity (string unit)
            {
            return (UnitPowerDensity)Enum.Parse (typeof (UnitPowerDensity), unit);
            }
        }
    
    
    ////////////////////////////////////////////////////////////////////////////
    // 
    // VariableType Class which contains the view representation as string.
    // 
    // 
    internal class LocalizedMeasuredVariableType
        {
        public MeasuredVariableType Variable    { get; private set; }
        public string               Name        { get; private set; }

        public LocalizedMeasuredVariableType (MeasuredVariableType variable, ResourceManager rmLocalized)
            {
            if (rmLocalized == null)
                throw new ArgumentNullException ("rmLocalized");

            Variable = variable;

            // The key is the prefix plus the enum member name, so CO2 looks up "strVarType_CO2".
            string resourceName = "strVarType_" + variable.ToString ();
            Name = rmLocalized.GetString (resourceName);

            // ResourceManager.GetString returns null for a missing key, which becomes an
            // ArgumentNullException whose message carries the key that was looked up.
            if (Name == null)
                throw new ArgumentNullException ("Name, resourceName: " + resourceName);
            }
        }

    
    ////////////////////////////////////////////////////////////////////////////
    // 
    // Unit Class which contains the view representation as string.
    // 
    // 
    internal class LocalizedUnit
        {
        public Enum     Unit            { get; private set; }
        public string   Name            { get; private set; }

        public LocalizedUnit (Enum unit, ResourceManager rmLocalized)
            {
            if (rmLocalized == null)
                throw new ArgumentNullException ("rmLocalized");

            Unit = unit;

            string typeName = unit.GetType ().ToString ();
            // Only the short type name is kept, so "DALNOVAN.Measurement.UnitPower" becomes "UnitPower"
            // and the resulting key reads like "strUnitPower_kW".
            typeName = typeName.Substring (typeName.LastIndexOf ('.')+1);

            string resourceName = "str" + typeName + "_" + unit.ToString ();
            Name = rmLocalized.GetString (resourceName);

            if (Name == null)
                Name = "";          // Unit string are optional.
            }
        }
    }
