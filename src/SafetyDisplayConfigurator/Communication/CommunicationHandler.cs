/*
 * Polls a display through a requester built from the wizard settings, copies what it reads into
 * the shared WizardData, then gathers the numeric display configurations it read into one list and
 * hands that list to an error reporter. A second path reads only the CPU software version. It
 * picks the display device from the wizard data and, for a manually detected device, runs a
 * version requester with a ten-second receive timeout, storing the result on the device. When a
 * request fails, both paths return false and leave the wizard data or the device unchanged.
 */
using SolarDisplayConfigurator;
using System;
using System.Collections.Generic;
using System.Text;
using DALNOVAN.Config.Converter;
namespace SafetyDisplayConfigurator.Communication {
    class CommunicationHandler {
        /// <summary>
        /// Получение параметров по текущему интерфейсу, указанному в wizardData
        /// </summary>
        /// <param name="wizardData">Передаётся для доступа к настройкам интерфейса, по которому опрашивать и для записи результата</param>
        /// <returns>false в случае провала опроса</returns>
        public static bool DoRequestDisplay(WizardData wizardData) {
            // The requester takes its interface settings from wizardData, and the wizard fields
            // are written only when DoRequest succeeds, so a failed poll keeps the earlier values.
            var xcaRequester = XCAFactory.createXCARequester(wizardData);
            if (xcaRequester.DoRequest()) {
                wizardData.DisplayData = xcaRequester.DispData;
                wizardData.DisplayType = xcaRequester.Display;
                wizardData.BrightnessParameter = xcaRequester.Brightness;
                wizardData.RelayDevice = xcaRequester.RelayDevice;
                wizardData.TempValues = xcaRequester.TempValues;
                wizardData.HumidityValues = xcaRequester.HumidityValues;
                wizardData.TimeValue = xcaRequester.TimeValue;
                wizardData.DateValue = xcaRequester.DateValue;
                wizardData.VerboseValues = xcaRequester.VerboseValues;
                wizardData.IntensityValues = xcaRequester.IntensityValues;
                wizardData.NetworkParameter = xcaRequester.Network;
                // Standby is copied only when it is non-null, so a poll that yields no standby
                // setting keeps the one already in the wizard data.
                if (xcaRequester.Standby != null)
                    wizardData.StandbyParameter = xcaRequester.Standby;
                wizardData.TempValuesExt = xcaRequester.TempValuesExt;
                wizardData.HumidityValuesExt = xcaRequester.HumidityValuesExt;
                //проверка данных
                var allConfig = new List<SysNumDispConfig>();
                //На первом месте настроенный качер
                if (wizardData.RelayDevice != null)
                    allConfig.Add(wizardData.RelayDevice);
                // After the relay device come temperature, humidity, time, date, verbose and
                // intensity entries. The extended lists are added only when present, but these
                // lists get no null check, because AddRange would throw on null.
                allConfig.AddRange(wizardData.TempValues);
                allConfig.AddRange(wizardData.HumidityValues);
                if (wizardData.TimeValue != null)
                    allConfig.Add(wizardData.TimeValue);
                if (wizardData.DateValue != null)
                    allConfig.Add(wizardData.DateValue);
                allConfig.AddRange(wizardData.VerboseValues);
                allConfig.AddRange(wizardData.IntensityValues);
                if (wizardData.TempValuesExt != null)
                    allConfig.AddRange(wizardData.TempValuesExt);
                if (wizardData.HumidityValuesExt != null)
                    allConfig.AddRange(wizardData.HumidityValuesExt);

                // The reporter's outcome does not affect the return value, which stays true once
                // the poll itself has succeeded.
                var reporter = new SysNumDispConfigErrReporter(allConfig);
                reporter.ReportError();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Получить версию со старого дисплея ЭОЛ (CPU) 
        /// </summary>
        /// <param name="wizardData"></param>
        /// <returns></returns>
        public static bool DoRequestVersion(WizardData wizardData) {
            var requestDisp = XCAFactory.GetRequestDisplayDevice(wizardData);
            // A missing device, or one not detected manually, returns true without any polling, so
            // callers treat these cases as success.
            if ((requestDisp == null) || (requestDisp.Detection != DispDetectionType.Manual))
                return true;
            return DoRequestVersion(requestDisp);
        }

        public static bool DoRequestVersion(SolarDisplayConfigurator.DisplayDevice requestDisp) {
            if (requestDisp == null) {
                new ArgumentNullException("requestDisp == null");
            }
            // No CPU or ETH parameter sets are passed, because the requester's own generator asks
            // only for the CPU version. The 10000 ms receive timeout is ten seconds, and the
            // dialog title comes from the message resources.
            var requester = new VersionRequester(Program.RmMessage) {
                DispDevice = requestDisp,
                CpuUserParams = null,
                CpuAdminParams = null,
                EthUserParams = null,
                RxTimeoutMSec = 10000,
                DlgTitle = Program.RmMessage.GetString("strDlgTitleCheckConnection")
            };
            if (requester.DoRequest()) {
                // VerCpu is set only on success, so after a failed request the device keeps its
                // previous version.
                requestDisp.VerCpu = requester.CpuVersion;
                return true;
            }
            return false;
        }
    }
}
