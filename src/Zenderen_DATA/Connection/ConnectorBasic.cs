/*
 * Base for cable connectors: it finds candidate COM port names for a USB device in the Windows
 * driver records. Subclasses supply the gauge type, the USB identifiers and the reading routine
 * that runs on the form's worker thread. Left as they are, the base versions of the last two throw
 * CDCException.
 */
using System;
using System.Windows.Forms;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    /// <summary>
    /// Класс содержит функции-обработчики, реализующие механизм подключения к прибору через кабель.
    /// </summary>
    public abstract class ConnectorBasic
    {
        /// <summary>
        /// Абстрактный метод передающий вид прибора при подключении.
        /// </summary>
        /// <returns>Вид прибора.</returns>
        public abstract GaugeTypes GetGaugeType();


        /// <summary>
        /// Метод определения порта управляющего кабелем подключения к прибору.
        /// </summary>
        /// <param name="vid">Номер вендора.</param>
        /// <param name="pid">Номер продукта.</param>
        /// <param name="desiredMfg">Определяемый производитель прибора.</param>
        /// <returns>Массив, содержащий определяемый порт.</returns>
        public string[] CDCGetPortName(string vid, string pid, string desiredMfg)
        {
            Microsoft.Win32.RegistryKey deviceKey, instanceKey, parametersKey;
            System.Collections.ArrayList devList = new System.Collections.ArrayList();
            // Builds the USB enumeration key of the device, for example vid "2047" and pid "ffd5"
            // give SYSTEM\CurrentControlSet\Enum\USB\Vid_2047&Pid_ffd5.
            string deviceKeyName = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_" + vid + "&Pid_" + pid;

            deviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(deviceKeyName);
            if (deviceKey == null)
            {
                throw new CDCException(strings_Connection.ErrorCDCDriverNotValidOrNotFound);
            }

            string[] instanceNames = deviceKey.GetSubKeyNames();

            // Each subkey is one recorded instance of that device, and a single device can have
            // several.
            foreach (string instanceName in instanceNames)
            {
                instanceKey = deviceKey.OpenSubKey(instanceName);
                object mfg = instanceKey.GetValue("Mfg");

                if (mfg != null)
                {
                    string descr = (string)mfg;
                    // A substring match against the Mfg value, so any Mfg text that contains
                    // desiredMfg qualifies.
                    if (descr.Contains(desiredMfg))
                    {
                        parametersKey = instanceKey.OpenSubKey("Device Parameters");
                        // Instances without Device Parameters are skipped, since the port name is
                        // read from there.
                        if (parametersKey == null)
                        {
                            instanceKey.Close();
                            continue;
                        }

                        string portName = (string)parametersKey.GetValue("PortName", "");
                        if (portName != "")
                        {
                            devList.Add(portName);
                        }
                        parametersKey.Close();
                    }
                }

                instanceKey.Close();
            }
            deviceKey.Close();

            // Throws rather than returning an empty array, so callers always get at least one
            // name.
            if (devList.Count == 0)
            {
                throw new CDCException(strings_Connection.ErrorCDCDriverNotValidOrNotFound);
            }

            return (string[])devList.ToArray(typeof(string));
        }

        /// <summary>
        /// Метод установки данных для правильного подключения.
        /// </summary>
        /// <param name="vid">Номер вендора.</param>
        /// <param name="pid">Номер продукта.</param>
        /// <param name="ser">Серийный номер.</param>
        public virtual void GetCDCParams(out string vid, out string pid, out string ser)
        {

            // The out values must be assigned before the throw, so any subclass used with the form
            // has to override this method.
            vid = "0000";
            pid = "0000";
            ser = "0000";
            throw new CDCException(strings_Connection.ErrorDeviceType);
        }

        /// <summary>
        /// Метод запуска процесса чтения с прибора.
        /// </summary>
        /// <param name="args">Параментры чтения в порт.</param>
        public virtual void AcceptSerialPort(Object args)
        {
            throw new CDCException(strings_Connection.ErrorDeviceType);
        }

    }
}
