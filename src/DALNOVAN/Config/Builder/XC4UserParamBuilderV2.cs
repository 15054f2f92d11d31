/*
 * Turns typed device settings into lists of XC4Parameter entries, one small list per settings
 * group: E and D fields, readers and ports, S0 counters and simulation, end-of-day, brightness,
 * calculations, reflection, real-time clock, Modbus registers and standby. Each builder first
 * checks that the shared static UserParams handler has been assigned. It then asks the handler for
 * the parameter matching an enum key, plus an index for groups with several instances, sets that
 * parameter's Value string and appends it in a fixed order. Integers are written with ToString,
 * enum events as their underlying integer, and booleans and texts through the XC4UserParamValues
 * encoders. UserParams must be set before any builder is called, and every caller shares that one
 * handler.
 */
using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Converter;

namespace DALNOVAN.Config.Builder
{
    /// <summary>
    /// Holds no state besides UserParams. Every builder creates a new list on each call and returns
    /// it, so a caller can add to or reorder its list without affecting lists from other calls.
    /// </summary>
    internal static class XC4UserParamBuilderV2
    {
        //---------------------------------------------------------------------
        // PROPERTIES
        //---------------------------------------------------------------------
        public static XC4UserParamHandlerV2 UserParams { get; set; }
        //---------------------------------------------------------------------

        //--------------------------------------------------------------------
        static public List<XC4Parameter> EFieldSettings(
            int index,
            int scaleFactor,
            int shiftNum,
            int offset,
            int textWidth,
            int valuePosition,
            int fraction)
        {
            // Throws before anything is built, so a caller gets no partial list when the handler
            // was never assigned. Every builder in this class starts with this same check.
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            // Entries are appended in a fixed order, so the list order matches the sequence of
            // statements below.
            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;
            // All seven entries use the same index, so one call covers exactly one E field
            // instance.
            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.ScaleFactor, index);
            param.Value = scaleFactor.ToString();
            xpars.Add(param);

            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.ShiftNum, index);
            param.Value = shiftNum.ToString();
            xpars.Add(param);

            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.Offset, index);
            param.Value = offset.ToString();
            xpars.Add(param);

            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.TextWidth, index);
            param.Value = textWidth.ToString();
            xpars.Add(param);

            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.ValuePosition, index);
            param.Value = valuePosition.ToString();
            xpars.Add(param);

            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.Fraction, index);
            param.Value = fraction.ToString();
            xpars.Add(param);

            // The Channel entry takes the field's own index rather than a separate argument. For
            // example, index 3 gives Channel "3", so an E field is always tied to the channel with
            // its own number.
            param = UserParams.GetEFieldParam(XC4UserParamHandlerV2.EFieldParams.Channel, index);
            param.Value = index.ToString();
            xpars.Add(param);

            return xpars;
        }
        //---------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> DFieldSettings(
            int index,
            int scaleFactor,
            int shiftNum,
            int offset,
            int dotMask,
            int minDigits,
            int inputChannel,
            string invalidVal)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;

            // The index picks the D field instance. All eight entries below share it, and six of
            // them come straight from the arguments.
            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.ScaleFactor, index);
            param.Value = scaleFactor.ToString();
            xpars.Add(param);

            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.ShiftNum, index);
            param.Value = shiftNum.ToString();
            xpars.Add(param);

            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.Offset, index);
            param.Value = offset.ToString();
            xpars.Add(param);

            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.DotMask, index);
            param.Value = dotMask.ToString();
            xpars.Add(param);

            // minDigits goes to the MinNumOfDigits key, while the separate MinLength entry below
            // gets a constant.
            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.MinNumOfDigits, index);
            param.Value = minDigits.ToString();
            xpars.Add(param);

            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InputChannel, index);
            param.Value = inputChannel.ToString();
            xpars.Add(param);

            // MinLength is always written as "1", whatever the other arguments are. Callers cannot
            // set it through this method.
            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.MinLength, index);
            param.Value = "1";
            xpars.Add(param);

            // invalidVal is stored as given, without the EncodeString step that the reader texts
            // get. A null argument therefore leaves Value null.
            param = UserParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, index);
            param.Value = invalidVal;
            xpars.Add(param);

            return xpars;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> InitFixedReader(
            int readerType,
            bool checkStart,
            string startString,
            byte endChar,
            byte decimalPoint,
            string ignoreChars)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            // Reader parameters have no index, so each key names a single device-wide setting. The
            // Type entry comes first, as it also does in InitModbusReader.
            XC4Parameter param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.Type);
            param.Value = readerType.ToString();
            xpars.Add(param);

            param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.CheckStart);
            // Booleans go through EncodeBool rather than bool.ToString, so their text form is
            // whatever that encoder produces.
            param.Value = XC4UserParamValues.EncodeBool(checkStart);
            xpars.Add(param);

            param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.StartOfInput);
            // The start string uses EncodeString, while the ignore list further down uses
            // EncodeStringEx. The two texts are encoded by different helpers.
            param.Value = XC4UserParamValues.EncodeString(startString);
            xpars.Add(param);

            param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.EndOfInput);
            // A byte's ToString gives its decimal digits, not the character. For example, endChar
            // 13 is stored as "13".
            param.Value = endChar.ToString();
            xpars.Add(param);

            param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.DecimalPoint);
            // decimalPoint is also written as decimal digits of the byte value, in the same way as
            // endChar.
            param.Value = decimalPoint.ToString();
            xpars.Add(param);

            param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.Ignore);
            param.Value = XC4UserParamValues.EncodeStringEx(ignoreChars);
            xpars.Add(param);

            return xpars;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> InitModbusReader(
            int readerType,
            int adr,
            int startTout,
            int frameTout,
            int charTout,
            int asciiReg,
            int asciiMode)
        {
            if (UserParams == null)
            {
                throw new ArgumentNullException("UserParams");
            }

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            // The Type entry comes from the reader group, and the remaining entries come from the
            // Modbus group. The list therefore spans two parameter groups.
            XC4Parameter param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.Type);
            param.Value = readerType.ToString();
            xpars.Add(param);

            // The Modbus address and the three timeouts are written unchanged as integers, with no
            // range check here.
            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusParams.Adr);
            param.Value = adr.ToString();
            xpars.Add(param);

            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusParams.StartTout);
            param.Value = startTout.ToString();
            xpars.Add(param);

            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusParams.FrameTout);
            param.Value = frameTout.ToString();
            xpars.Add(param);

            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusParams.CharTout);
            param.Value = charTout.ToString();
            xpars.Add(param);

            return xpars;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> InitReaderPort(int port, int baudComA, int baudComB, int baudComC)
        {
            if (UserParams == null)
            {
                throw new ArgumentNullException("UserParams");
            }

            // Unlike the other builders, this list can have anywhere from zero to four entries,
            // depending on which arguments are negative.
            List<XC4Parameter> res = new List<XC4Parameter>();

            XC4Parameter param;

            // A negative argument leaves its entry out, while zero is still included. For example,
            // port -1 with baud rates 9600, -1 and 0 yields two entries: BaudRateComA "9600" and
            // BaudRateComC "0".
            if (port >= 0)
            {
                param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.PortNum);
                param.Value = port.ToString();
                res.Add(param);
            }

            // Each baud rate is checked separately, so one port's rate can be sent without
            // touching the others.
            if (baudComA >= 0)
            {
                param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.BaudRateComA);
                param.Value = baudComA.ToString();
                res.Add(param);
            }

            if (baudComB >= 0)
            {
                param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.BaudRateComB);
                param.Value = baudComB.ToString();
                res.Add(param);
            }

            if (baudComC >= 0)
            {
                param = UserParams.GetReaderParam(XC4UserParamHandlerV2.ReaderParams.BaudRateComC);
                param.Value = baudComC.ToString();
                res.Add(param);
            }
            return res;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> S0ParamSettings(
            int index,
            bool enable,
            int powerChannel,
            int energyChannel,
            int scaleFactor,
            int shiftNum,
            int energyMult,
            XC4UserParamHandlerV2.XC4Event countEvent,
            XC4UserParamHandlerV2.XC4Event resetEvent,
            int mode)
        {

            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;

            // The index selects the S0 counter, and every counter entry below uses it. The pulse
            // entries at the end use fixed indices 0 and 1 instead.
            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.Enable, index);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.ChPower, index);
            param.Value = powerChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.ChEnergy, index);
            param.Value = energyChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.ScaleFactor, index);
            param.Value = scaleFactor.ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.ShiftNum, index);
            param.Value = shiftNum.ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.EnergyMult, index);
            param.Value = energyMult.ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.EvCount, index);
            // Events are stored as the integer value of the XC4Event member, not its name.
            param.Value = ((int)countEvent).ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.EvReset, index);
            param.Value = ((int)resetEvent).ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.Mode, index);
            param.Value = mode.ToString();
            xpars.Add(param);

            // Up is always written as true, and EvPause and EvStart are always written as
            // XC4Event.None. Callers cannot change these three through this method.
            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.Up, index);
            param.Value = XC4UserParamValues.EncodeBool(true);
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.EvPause, index);
            param.Value = ((int)XC4UserParamHandlerV2.XC4Event.None).ToString();
            xpars.Add(param);

            param = UserParams.GetS0CounterParam(XC4UserParamHandlerV2.S0CounterParams.EvStart, index);
            param.Value = ((int)XC4UserParamHandlerV2.XC4Event.None).ToString();
            xpars.Add(param);

            // When the counter counts S0 channel 0 or 1, simulation is switched off for that pulse
            // channel. countEvent holds one value, so at most one of these two blocks runs. For
            // example, S0_CHANNEL_1 gives 13 entries and any other event gives 12.
            if (countEvent == XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_0)
            {
                param = UserParams.GetS0PulseParam(XC4UserParamHandlerV2.S0PulseParams.SimEnable, 0);
                param.Value = XC4UserParamValues.EncodeBool(false);
                xpars.Add(param);
            }

            // This block writes pulse index 1, matching S0_CHANNEL_1, just as the block above
            // writes pulse index 0 for S0_CHANNEL_0.
            if (countEvent == XC4UserParamHandlerV2.XC4Event.S0_CHANNEL_1)
            {
                param = UserParams.GetS0PulseParam(XC4UserParamHandlerV2.S0PulseParams.SimEnable, 1);
                param.Value = XC4UserParamValues.EncodeBool(false);
                xpars.Add(param);
            }

            return xpars;
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        public static List<XC4Parameter> S0SimSettings(bool enable, int delay, int lowPhase, int highPhase)
        {

            // Both this method and S0ParamSettings produce SimEnable entries for pulse channels 0
            // and 1. A caller that merges both lists gets two entries for the same parameter.
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;

            // The delay and the low and high phases are ungrouped S0 parameters, so one set of
            // timings applies to both pulse channels.
            param = UserParams.GetS0Param(XC4UserParamHandlerV2.S0Params.SimDelay);
            param.Value = delay.ToString();
            xpars.Add(param);

            param = UserParams.GetS0Param(XC4UserParamHandlerV2.S0Params.SimLow);
            param.Value = lowPhase.ToString();
            xpars.Add(param);

            param = UserParams.GetS0Param(XC4UserParamHandlerV2.S0Params.SimHigh);
            param.Value = highPhase.ToString();
            xpars.Add(param);

            // The same enable flag is written to pulse channels 0 and 1, so simulation is switched
            // on or off for both together.
            param = UserParams.GetS0PulseParam(XC4UserParamHandlerV2.S0PulseParams.SimEnable, 0);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            param = UserParams.GetS0PulseParam(XC4UserParamHandlerV2.S0PulseParams.SimEnable, 1);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            return xpars;
        }

        //-----------------------------------------------------------------------
        public static List<XC4Parameter> EodParamSettings(bool enable, int channel, int source,
            XC4UserParamHandlerV2.XC4Event resetEvent)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();
            XC4Parameter param;

            // End-of-day parameters have no index. The four entries are enable, channel, source
            // and event, in that order.
            param = UserParams.GetEodParam(XC4UserParamHandlerV2.EodParams.Enable);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            param = UserParams.GetEodParam(XC4UserParamHandlerV2.EodParams.Channel);
            param.Value = channel.ToString();
            xpars.Add(param);

            param = UserParams.GetEodParam(XC4UserParamHandlerV2.EodParams.Source);
            param.Value = source.ToString();
            xpars.Add(param);

            param = UserParams.GetEodParam(XC4UserParamHandlerV2.EodParams.Event);
            // resetEvent is written as its integer value, in the same way as the S0 counter
            // events.
            param.Value = ((int)resetEvent).ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> BrightnessSettings(
            BrightnessParam brightnessParam)
        {
            // The argument is checked before UserParams, so a null brightnessParam is reported
            // even when the handler is also missing.
            if (brightnessParam == null)
                throw new ArgumentNullException("brightnessParam");

            if(UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;
            param = UserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.AutoMode);

            // Choosing the mode follows a fixed precedence: an explicit AutoBrightness wins.
            // Otherwise a read-back rc5 or rc is kept, and anything else, including no read-back
            // value, becomes False. For example, AutoBrightness false with ReadedAutoBrightness
            // rc5 gives "rc5".
            if (brightnessParam.AutoBrightness)
            {
                // The enum member name is lowercased, so True is stored as "true".
                param.Value = BrightnessAutoMode.True.ToString().ToLower();
            }
            else
            {
                // HasValue is tested before Value, so a missing read-back value falls through to
                // False instead of throwing.
                if (brightnessParam.ReadedAutoBrightness.HasValue &&
                    brightnessParam.ReadedAutoBrightness.Value == BrightnessAutoMode.rc5)
                    param.Value = BrightnessAutoMode.rc5.ToString().ToLower();
                else if (brightnessParam.ReadedAutoBrightness.HasValue &&
                    brightnessParam.ReadedAutoBrightness.Value == BrightnessAutoMode.rc)
                    param.Value = BrightnessAutoMode.rc.ToString().ToLower();
                else
                    param.Value = BrightnessAutoMode.False.ToString().ToLower();
            }            

            xpars.Add(param);

            param = UserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.DefIntensity);
            // The default, maximum and minimum intensities come straight from brightnessParam,
            // with no check that they are ordered.
            param.Value = brightnessParam.DefBrightness.ToString();
            xpars.Add(param);

            param = UserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MaxIntensity);
            param.Value = brightnessParam.MaxBrightness.ToString();
            xpars.Add(param);

            param = UserParams.GetBrightnessParam(XC4UserParamHandlerV2.BrightnessParams.MinIntensity);
            param.Value = brightnessParam.MinBrightness.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> CalcArithmeticSettings(int index, 
            bool enable, 
            int mathOp, 
            int resultChan,
            int leftChan,
            int rightChan)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;
            // The index selects the calculation slot. All five entries use it, and the first entry
            // is the enable flag.
            param = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV2.CalcArithmeticParams.Enabled, index);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            param = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV2.CalcArithmeticParams.ChResult, index);
            param.Value = resultChan.ToString();
            xpars.Add(param);

            param = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV2.CalcArithmeticParams.ChLeft, index);
            param.Value = leftChan.ToString();
            xpars.Add(param);

            param = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV2.CalcArithmeticParams.ChRight, index);
            param.Value = rightChan.ToString();
            xpars.Add(param);

            // MathOp is appended last, after the three channels, even though it comes second in
            // the argument list.
            param = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV2.CalcArithmeticParams.MathOp, index);
            param.Value = mathOp.ToString();            
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> CalcFixSettings(int index,
            int resultChan,
            int value,
            int cycle)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();
            
            XC4Parameter param;

            // The index selects the fixed-value calculation slot. The result channel is written
            // first and the value second.
            param = UserParams.GetCalcFixParam(XC4UserParamHandlerV2.CalcFixParams.ChResult, index);
            param.Value = resultChan.ToString();
            xpars.Add(param);

            param = UserParams.GetCalcFixParam(XC4UserParamHandlerV2.CalcFixParams.Value, index);
            param.Value = value.ToString();
            xpars.Add(param);

            // Cycle is written unchanged, including zero or negative values.
            param = UserParams.GetCalcFixParam(XC4UserParamHandlerV2.CalcFixParams.Cycle, index);
            param.Value = cycle.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        static public List<XC4Parameter> CalcFixSettings(int index,
            int resultChan,
            int value)
        {
            // This overload leaves out the Cycle entry, so its list has two entries instead of
            // three. Its first two entries match the first two of the three-argument version.
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;

            param = UserParams.GetCalcFixParam(XC4UserParamHandlerV2.CalcFixParams.ChResult, index);
            param.Value = resultChan.ToString();
            xpars.Add(param);

            param = UserParams.GetCalcFixParam(XC4UserParamHandlerV2.CalcFixParams.Value, index);
            param.Value = value.ToString();
            xpars.Add(param);
            
            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> ReflectionSettings(
            bool enable,
            int port,
            string format,
            int sendCycle
            )
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            // Enable is always included. The other three entries are optional and each has its own
            // skip rule.
            XC4Parameter param = UserParams.GetReflectionParam(XC4UserParamHandlerV2.ReflectionParams.Enable);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            // A negative port leaves its entry out, while port 0 is kept.
            if (port >= 0)
            {
                param = UserParams.GetReflectionParam(XC4UserParamHandlerV2.ReflectionParams.Port);
                param.Value = port.ToString();
                xpars.Add(param);
            }

            // Only null leaves the format out. An empty string is still encoded and sent.
            if (format != null)
            {
                param = UserParams.GetReflectionParam(XC4UserParamHandlerV2.ReflectionParams.Format);
                param.Value = XC4UserParamValues.EncodeString(format);
                xpars.Add(param);
            }

            // The send cycle is kept only when it is positive, so zero is dropped here even though
            // port 0 is kept above. For example, enable true, port -1, format null and cycle 0
            // yields only the Enable entry.
            if (sendCycle > 0)
            {
                param = UserParams.GetReflectionParam(XC4UserParamHandlerV2.ReflectionParams.SendCycle);
                param.Value = sendCycle.ToString();
                xpars.Add(param);
            }

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> RtcSettings(
            bool enable,
            int tzOffset,
            int dstOffset,
            int secChannel,
            int minChannel,
            int hourChannel,
            int dayChannel,
            int monthChannel,
            int yearChannel,
            int time4Channel,
            int time6Channel,
            int date4Channel,
            int date6Channel)
        {

            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;
            // The clock group has no index. The thirteen entries are always present in the order
            // enable, time-zone offset, daylight-saving offset, then ten channel numbers.
            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.Enable);
            param.Value = XC4UserParamValues.EncodeBool(enable);
            xpars.Add(param);

            // Both offsets are written as plain integers, so negative offsets keep their minus
            // sign.
            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.TZOffset);
            param.Value = tzOffset.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.DSTOffset);
            param.Value = dstOffset.ToString();
            xpars.Add(param);

            // Each component of the time and date goes to its own channel number, as given, with
            // no check for duplicates.
            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChSec);
            param.Value = secChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChMin);
            param.Value = minChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChHour);
            param.Value = hourChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChDay);
            param.Value = dayChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChMonth);
            param.Value = monthChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChYear);
            param.Value = yearChannel.ToString();
            xpars.Add(param);

            // Time4, Time6, Date4 and Date6 are separate channel slots written in the same way as
            // the single components.
            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChTime4);
            param.Value = time4Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChTime6);
            param.Value = time6Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChDate4);
            param.Value = date4Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcParam(XC4UserParamHandlerV2.RtcParams.ChDate6);
            param.Value = date6Channel.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> RtcTimeSpanSettings(
            int mode,
            int t0,
            int secChannel,
            int minChannel,
            int hourChannel,
            int dayChannel,
            int monthChannel,
            int yearChannel,
            int time4Channel,
            int time6Channel,
            int date4Channel,
            int date6Channel)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();

            XC4Parameter param;

            // The time-span group has no enable entry. Mode and T0 come first, followed by the
            // same ten channel slots as RtcSettings, but under the RtcTimeSpanParams keys.
            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.Mode);
            param.Value = mode.ToString();
            xpars.Add(param);

            // t0 is written as an integer without conversion.
            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.T0);
            param.Value = t0.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChSec);
            param.Value = secChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChMin);
            param.Value = minChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChHour);
            param.Value = hourChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChDay);
            param.Value = dayChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChMonth);
            param.Value = monthChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChYear);
            param.Value = yearChannel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChTime4);
            param.Value = time4Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChTime6);
            param.Value = time6Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChDate4);
            param.Value = date4Channel.ToString();
            xpars.Add(param);

            param = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV2.RtcTimeSpanParams.ChDate6);
            param.Value = date6Channel.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> ModbusRegisterParamSettings(
            int regIndex,
            int rtuMode,
            int register,
            int resultChannel)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();
            XC4Parameter param;
            
            // This uses the indexed GetModbusParam overload with ModbusRegisterParams keys.
            // regIndex selects the register slot, unlike the unindexed Modbus keys in
            // InitModbusReader.
            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusRegisterParams.Mode, regIndex);
            param.Value = rtuMode.ToString();
            xpars.Add(param);

            // The register reference and the result channel are written as given, with no range
            // check.
            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusRegisterParams.RegReference, regIndex);
            param.Value = register.ToString();
            xpars.Add(param);

            param = UserParams.GetModbusParam(XC4UserParamHandlerV2.ModbusRegisterParams.Result, regIndex);
            param.Value = resultChannel.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------

        //-----------------------------------------------------------------------
        static public List<XC4Parameter> StandbySettings(
            int startSecond,
            int endSecond)
        {
            if (UserParams == null)
                throw new ArgumentNullException("UserParams");

            List<XC4Parameter> xpars = new List<XC4Parameter>();
            XC4Parameter param;

            // Start and end are written as two separate integers, with no check that the start
            // comes before the end.
            param = UserParams.GetStandbyParam(XC4UserParamHandlerV2.StandbyParams.StartTime);
            param.Value = startSecond.ToString();
            xpars.Add(param);

            param = UserParams.GetStandbyParam(XC4UserParamHandlerV2.StandbyParams.EndTime);
            param.Value = endSecond.ToString();
            xpars.Add(param);

            return xpars;
        }
        //-----------------------------------------------------------------------
    }
}
