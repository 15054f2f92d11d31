#define CONFIG_MIGRATION_009_001

using System;
using System.Collections.Generic;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Converter;

namespace DALNOVAN.Config.Builder
{
    internal static class XC4UserParamBuilderV1
    {
        public static XC4UserParamHandlerV1 UserParams { get; set; }

        //
        // EField Settings
        //
        public static List<XC4Parameter> EFieldSettings(int index, int scaleFactor, int shiftNum, int offset, int textWidth, int valuePosition, int fraction)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));
            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.ScaleFactor, index);
            xEFieldParam.Value = scaleFactor.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.ShiftNum, index);
            xEFieldParam.Value = shiftNum.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.Offset, index);
            xEFieldParam.Value = offset.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.TextWidth, index);
            xEFieldParam.Value = textWidth.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.ValuePosition, index);
            xEFieldParam.Value = valuePosition.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.Fraction, index);
            xEFieldParam.Value = fraction.ToString();
            xC4Params.Add(xEFieldParam);

            xEFieldParam = UserParams.GetEFieldParam(XC4UserParamHandlerV1.EFieldParams.Channel, index);
            xEFieldParam.Value = index.ToString();  // we use the index of the E-Field here.
            xC4Params.Add(xEFieldParam);

            return xC4Params;
        }

        //
        // DField Settings
        //
        public static List<XC4Parameter> DFieldSettings(int index, int scaleFactor, int shiftNum, int offset, int dotMask, int minDigits, int inputChannel, string invalidVal)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));
            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.ScaleFactor, index);
            xDFieldParam.Value = scaleFactor.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.ShiftNum, index);
            xDFieldParam.Value = shiftNum.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.Offset, index);
            xDFieldParam.Value = offset.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.DotMask, index);
            xDFieldParam.Value = dotMask.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.MinNumOfDigits, index);
            xDFieldParam.Value = minDigits.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InputChannel, index);
            xDFieldParam.Value = inputChannel.ToString();
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.MinLength, index);
            xDFieldParam.Value = "1"; // min length is always written as 1
            xC4Params.Add(xDFieldParam);

            xDFieldParam = UserParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, index);
            xDFieldParam.Value = invalidVal;
            xC4Params.Add(xDFieldParam);

            return xC4Params;
        }

        public static List<XC4Parameter> InitFixedReader(int readerType, bool checkStart, string startString, byte endChar, byte decimalPoint, string ignoreChars)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.Type);
            xUserParam.Value = readerType.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.CheckStart);
            xUserParam.Value = XC4UserParamValues.EncodeBool(checkStart);
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.StartOfInput);
            xUserParam.Value = XC4UserParamValues.EncodeString(startString);
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.EndOfInput);
            xUserParam.Value = endChar.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.DecimalPoint);
            xUserParam.Value = decimalPoint.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.Ignore);
            xUserParam.Value = XC4UserParamValues.EncodeStringEx(ignoreChars);
            xC4Params.Add(xUserParam);

            return xC4Params;
        }

        public static List<XC4Parameter> InitModbusReader(int readerType, int adr, int startTout, int frameTout, int charTout, int asciiReg, int asciiMode)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.Type);
            xUserParam.Value = readerType.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusParams.Adr);
            xUserParam.Value = adr.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusParams.StartTout);
            xUserParam.Value = startTout.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusParams.FrameTout);
            xUserParam.Value = frameTout.ToString();
            xC4Params.Add(xUserParam);

            xUserParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusParams.CharTout);
            xUserParam.Value = charTout.ToString();
            xC4Params.Add(xUserParam);

            return xC4Params;
        }


        //  port and baud rates:
        //  negative values are not written.
        // 
        public static List<XC4Parameter> InitReaderPort(int port, int baudComA, int baudComB, int baudComC)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xUserParam;

            if (port >= 0)
            {
                xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.PortNum);
                xUserParam.Value = port.ToString();
                xC4Params.Add(xUserParam);
            }

            if (baudComA >= 0)
            {
                xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.BaudRateComA);
                xUserParam.Value = baudComA.ToString();
                xC4Params.Add(xUserParam);
            }

            if (baudComB >= 0)
            {
                xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.BaudRateComB);
                xUserParam.Value = baudComB.ToString();
                xC4Params.Add(xUserParam);
            }

            if (baudComC >= 0)
            {
                xUserParam = UserParams.GetReaderParam(XC4UserParamHandlerV1.ReaderParams.BaudRateComC);
                xUserParam.Value = baudComC.ToString();
                xC4Params.Add(xUserParam);
            }

            return xC4Params;
        }
        //
        // S0 Config
        //
        public static List<XC4Parameter> S0ParamSettings(int index, bool enable, int powerChannel, int energyChannel, int scaleFactor, int shiftNum, int energyMult,
                                         int countEvent, int resetEvent, int mode, bool enableSim)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.Enable, index);
            xS0Param.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.ChPower, index);
            xS0Param.Value = powerChannel.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.ChEnergy, index);
            xS0Param.Value = energyChannel.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.ScaleFactor, index);
            xS0Param.Value = scaleFactor.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.ShiftNum, index);
            xS0Param.Value = shiftNum.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.EnergyMult, index);
            xS0Param.Value = energyMult.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.CountEvent, index);
            xS0Param.Value = countEvent.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.ResetEvent, index);
            xS0Param.Value = resetEvent.ToString();
            xC4Params.Add(xS0Param);

#if CONFIG_MIGRATION_009_001
            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.Mode, index);
            xS0Param.Value = mode.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0ChParams.SimEnable, index);
            xS0Param.Value = XC4UserParamValues.EncodeBool(enableSim);
            xC4Params.Add(xS0Param);
#endif

            return xC4Params;
        }


        public static List<XC4Parameter> S0SimSettings(bool enable, int delay, int lowPhase, int highPhase)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0Params.SimDelay);
            xS0Param.Value = delay.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0Params.SimEnable);
            xS0Param.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0Params.SimLow);
            xS0Param.Value = lowPhase.ToString();
            xC4Params.Add(xS0Param);

            xS0Param = UserParams.GetS0Param(XC4UserParamHandlerV1.S0Params.SimHigh);
            xS0Param.Value = highPhase.ToString();
            xC4Params.Add(xS0Param);

            return xC4Params;
        }


        //
        // EOD settings
        //
        public static List<XC4Parameter> EodParamSettings(bool enable, int channel, int source, int resetEvent)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xEodParam = UserParams.GetEodParam(XC4UserParamHandlerV1.EodParams.Enable);
            xEodParam.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xEodParam);

            xEodParam = UserParams.GetEodParam(XC4UserParamHandlerV1.EodParams.Channel);
            xEodParam.Value = channel.ToString();
            xC4Params.Add(xEodParam);

            xEodParam = UserParams.GetEodParam(XC4UserParamHandlerV1.EodParams.Source);
            xEodParam.Value = source.ToString();
            xC4Params.Add(xEodParam);

            xEodParam = UserParams.GetEodParam(XC4UserParamHandlerV1.EodParams.Event);
            xEodParam.Value = resetEvent.ToString();
            xC4Params.Add(xEodParam);

            return xC4Params;
        }


        //
        // Brightness settings
        //
        public static List<XC4Parameter> BrightnessSettings(BrightnessParam brightnessParam)
        {
            if (brightnessParam == null)
                throw new ArgumentNullException(nameof(brightnessParam));

            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xBrightnessParam = UserParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.AutoMode);
            if (brightnessParam.AutoBrightness)
            {
                xBrightnessParam.Value = DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.True.ToString().ToLower();
            }
            else
            {
                if (brightnessParam.ReadedAutoBrightness?.Equals(DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.rc5) == true)
                {
                    xBrightnessParam.Value = DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.rc5.ToString().ToLower();
                }
                else if (brightnessParam.ReadedAutoBrightness?.Equals(DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.rc) == true)
                {
                    xBrightnessParam.Value = DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.rc.ToString().ToLower();
                }
                else
                {
                    xBrightnessParam.Value = DALNOVAN.CmdInterface.CPU.BrightnessAutoMode.False.ToString().ToLower();
                }
            }
            xC4Params.Add(xBrightnessParam);

            xBrightnessParam = UserParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.DefIntensity);
            xBrightnessParam.Value = brightnessParam.DefBrightness.ToString();
            xC4Params.Add(xBrightnessParam);

            xBrightnessParam = UserParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.MaxIntensity);
            xBrightnessParam.Value = brightnessParam.MaxBrightness.ToString();
            xC4Params.Add(xBrightnessParam);

            xBrightnessParam = UserParams.GetBrightnessParam(XC4UserParamHandlerV1.BrightnessParams.MinIntensity);
            xBrightnessParam.Value = brightnessParam.MinBrightness.ToString();
            xC4Params.Add(xBrightnessParam);

            return xC4Params;
        }


        //
        // Arithmetic Calc settings
        //
        public static List<XC4Parameter> CalcArithmeticSettings(int index, bool enable, int mathOp, int resultChan, int leftChan, int rightChan)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));
            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xCalcArithmeticParam = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV1.CalcArithmeticParams.Enabled, index);
            xCalcArithmeticParam.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xCalcArithmeticParam);

            xCalcArithmeticParam = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV1.CalcArithmeticParams.ChResult, index);
            xCalcArithmeticParam.Value = resultChan.ToString();
            xC4Params.Add(xCalcArithmeticParam);

            xCalcArithmeticParam = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV1.CalcArithmeticParams.ChLeft, index);
            xCalcArithmeticParam.Value = leftChan.ToString();
            xC4Params.Add(xCalcArithmeticParam);

            xCalcArithmeticParam = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV1.CalcArithmeticParams.ChRight, index);
            xCalcArithmeticParam.Value = rightChan.ToString();
            xC4Params.Add(xCalcArithmeticParam);

            xCalcArithmeticParam = UserParams.GetCalcArithmeticParam(XC4UserParamHandlerV1.CalcArithmeticParams.MathOp, index);
            xCalcArithmeticParam.Value = mathOp.ToString();
            xC4Params.Add(xCalcArithmeticParam);

            return xC4Params;
        }


        //
        // Fix Calc settings
        //
        public static List<XC4Parameter> CalcFixSettings(int index, int resultChan, int value, int cycle)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xCalcFixParam = UserParams.GetCalcFixParam(XC4UserParamHandlerV1.CalcFixParams.ChResult, index);
            xCalcFixParam.Value = resultChan.ToString();
            xC4Params.Add(xCalcFixParam);

            xCalcFixParam = UserParams.GetCalcFixParam(XC4UserParamHandlerV1.CalcFixParams.Value, index);
            xCalcFixParam.Value = value.ToString();
            xC4Params.Add(xCalcFixParam);

            xCalcFixParam = UserParams.GetCalcFixParam(XC4UserParamHandlerV1.CalcFixParams.Cycle, index);
            xCalcFixParam.Value = cycle.ToString();
            xC4Params.Add(xCalcFixParam);

            return xC4Params;
        }

        //
        // Fix Calc settings
        //
        public static List<XC4Parameter> CalcFixSettings(int index, int resultChan, int value)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xCalcFixParam = UserParams.GetCalcFixParam(XC4UserParamHandlerV1.CalcFixParams.ChResult, index);
            xCalcFixParam.Value = resultChan.ToString();
            xC4Params.Add(xCalcFixParam);

            xCalcFixParam = UserParams.GetCalcFixParam(XC4UserParamHandlerV1.CalcFixParams.Value, index);
            xCalcFixParam.Value = value.ToString();
            xC4Params.Add(xCalcFixParam);

            return xC4Params;
        }



        //
        // Reflection settings
        //
        public static List<XC4Parameter> ReflectionSettings(bool enable, int port, string format, int sendCycle)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xReflectionParam = UserParams.GetReflectionParam(XC4UserParamHandlerV1.ReflectionParams.Enable);
            xReflectionParam.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xReflectionParam);

            if (port >= 0)
            {
                xReflectionParam = UserParams.GetReflectionParam(XC4UserParamHandlerV1.ReflectionParams.Port);
                xReflectionParam.Value = port.ToString();
                xC4Params.Add(xReflectionParam);
            }

            if (format != null)
            {
                xReflectionParam = UserParams.GetReflectionParam(XC4UserParamHandlerV1.ReflectionParams.Format);
                xReflectionParam.Value = XC4UserParamValues.EncodeString(format);
                xC4Params.Add(xReflectionParam);
            }

            if (sendCycle > 0)
            {
                xReflectionParam = UserParams.GetReflectionParam(XC4UserParamHandlerV1.ReflectionParams.SendCycle);
                xReflectionParam.Value = sendCycle.ToString();
                xC4Params.Add(xReflectionParam);
            }

            return xC4Params;
        }


        //
        // RTC
        //
        public static List<XC4Parameter> RtcSettings(bool enable, int tzOffset, int dstOffset, int secChannel, int minChannel, int hourChannel, int dayChannel, int monthChannel, int yearChannel,
                                                                                                                                                         int time4Channel, int time6Channel, int date4Channel, int date6Channel)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.Enable);
            xPrarm.Value = XC4UserParamValues.EncodeBool(enable);
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.TZOffset);
            xPrarm.Value = tzOffset.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.DSTOffset);
            xPrarm.Value = dstOffset.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChSec);
            xPrarm.Value = secChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChMin);
            xPrarm.Value = minChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChHour);
            xPrarm.Value = hourChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChDay);
            xPrarm.Value = dayChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChMonth);
            xPrarm.Value = monthChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChYear);
            xPrarm.Value = yearChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChTime4);
            xPrarm.Value = time4Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChTime6);
            xPrarm.Value = time6Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChDate4);
            xPrarm.Value = date4Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcParam(XC4UserParamHandlerV1.RtcParams.ChDate6);
            xPrarm.Value = date6Channel.ToString();
            xC4Params.Add(xPrarm);

            return xC4Params;
        }


        //
        // RTC Time Span
        //
        public static List<XC4Parameter> RtcTimeSpanSettings(int mode, int t0, int secChannel, int minChannel, int hourChannel, int dayChannel, int monthChannel, int yearChannel,
                                                                                                               int time4Channel, int time6Channel, int date4Channel, int date6Channel)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.Mode);
            xPrarm.Value = mode.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.T0);
            xPrarm.Value = t0.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChSec);
            xPrarm.Value = secChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChMin);
            xPrarm.Value = minChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChHour);
            xPrarm.Value = hourChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChDay);
            xPrarm.Value = dayChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChMonth);
            xPrarm.Value = monthChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChYear);
            xPrarm.Value = yearChannel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChTime4);
            xPrarm.Value = time4Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChTime6);
            xPrarm.Value = time6Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChDate4);
            xPrarm.Value = date4Channel.ToString();
            xC4Params.Add(xPrarm);

            xPrarm = UserParams.GetRtcTimeSpanParam(XC4UserParamHandlerV1.RtcTimeSpanParams.ChDate6);
            xPrarm.Value = date6Channel.ToString();
            xC4Params.Add(xPrarm);

            return xC4Params;
        }



        //
        // Modbus Register Settings
        //
        public static List<XC4Parameter> ModbusRegisterParamSettings(int regIndex, int rtuMode, int register, int resultChannel)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xModbusParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusRegisterParams.Mode, regIndex);
            xModbusParam.Value = rtuMode.ToString();
            xC4Params.Add(xModbusParam);

            xModbusParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusRegisterParams.RegReference, regIndex);
            xModbusParam.Value = register.ToString();
            xC4Params.Add(xModbusParam);

            xModbusParam = UserParams.GetModbusParam(XC4UserParamHandlerV1.ModbusRegisterParams.Result, regIndex);
            xModbusParam.Value = resultChannel.ToString();
            xC4Params.Add(xModbusParam);

            return xC4Params;
        }


        // 
        // StandbySettings
        // 
        public static List<XC4Parameter> StandbySettings(int startSecond, int endSecond)
        {
            if (UserParams == null)
                throw new ArgumentNullException(nameof(UserParams));

            List<XC4Parameter> xC4Params = new List<XC4Parameter>();

            XC4Parameter xStandbyParam = UserParams.GetStandbyParam(XC4UserParamHandlerV1.StandbyParams.StartTime);
            xStandbyParam.Value = startSecond.ToString();
            xC4Params.Add(xStandbyParam);

            xStandbyParam = UserParams.GetStandbyParam(XC4UserParamHandlerV1.StandbyParams.EndTime);
            xStandbyParam.Value = endSecond.ToString();
            xC4Params.Add(xStandbyParam);

            return xC4Params;
        }

    }
}
