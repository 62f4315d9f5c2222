/*
 * Holds the POS printer and serial printer settings, loaded from two JSON files through
 * SettingsIO. The constructor tries to load both. A missing file or a failed load leaves the
 * matching property null, and no exception escapes the constructor. The static save methods write
 * a settings object back to a given path.
 */
using System;
using System.IO;
using NLog;
using PrinterDTO2.Settings;

namespace EldaRex.Settings
{
    public class SettingsManager
    {
        private readonly Logger _log = LogManager.GetCurrentClassLogger();

        public SettingsManager(string posPrinterSettingsPath, string serialPrinterSettingsPath)
        {
            try
            {
                LoadSettings(posPrinterSettingsPath, serialPrinterSettingsPath);
            }
            catch (Exception exception)
            {
                _log.Error(exception, "Error SettingsManager - SettingsManager ");
            }
        }

        public PosPrinterSettings PosPrinterSettings { get; private set; }
        public SerialPrinterSettings SerialPrinterSettings { get; private set; }

        public void LoadSettings(string posPrinterSettingsPath, string serialPrinterSettingsPath)
        {
            // Each file is loaded only when its property is still null and the file exists, so
            // repeat calls never replace settings already loaded; LoadPosSettings or
            // LoadSerialSettings reload directly.
            if (PosPrinterSettings == null && File.Exists(posPrinterSettingsPath))
            {
                LoadPosSettings(posPrinterSettingsPath);
            }

            if (SerialPrinterSettings == null && File.Exists(serialPrinterSettingsPath))
            {
                LoadSerialSettings(serialPrinterSettingsPath);
            }
        }

        /// <summary>
        /// On failure the previous value is kept and false is returned.
        /// </summary>
        public bool LoadSerialSettings(string s)
        {
            try
            {
                _log.Debug("Loading Serial settings from " + s);
                SerialPrinterSettings = SettingsIO.LoadFromFile<SerialPrinterSettings>(s);
                return true;
            }
            catch (Exception exception)
            {
                _log.Error(exception, "Error LoadSerialSettings - SettingsManager ");
                return false;
            }
        }

        public bool LoadPosSettings(string s)
        {
            try
            {
                _log.Debug("Loading Pos settings from " + s);
                PosPrinterSettings = SettingsIO.LoadFromFile<PosPrinterSettings>(s);
                // A zero SmallBigDelimiter is replaced by 230; the null check covers a file that
                // holds only JSON null.
                if (PosPrinterSettings != null && PosPrinterSettings.SmallBigDelimiter == 0)
                {
                    //Version with no delimiter
                    PosPrinterSettings.SmallBigDelimiter = 230;
                }

                return true;
            }
            catch (Exception exception)
            {
                _log.Error(exception, "Error LoadPosSettings - SettingsManager ");
                return false;
            }
        }

        public static bool SavePrinterSettings(PosPrinterSettings toSave, string targetPosSettingsPath)
        {
            // Returns false rather than throwing when the write fails.
            return SettingsIO.SaveToFile(toSave, targetPosSettingsPath);
        }

        public static bool SaveSerialSettings(SerialPrinterSettings toSave, string targetSerialSettingsPath)
        {
            return SettingsIO.SaveToFile(toSave, targetSerialSettingsPath);
        }
    }
}
