/*
 * Reads and writes settings objects as JSON text files with Newtonsoft.Json.
 */
using System;
using System.IO;
using NLog;
using Newtonsoft.Json;

namespace EldaRex.Settings
{
    internal static class SettingsIO
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Logs and then rethrows any read or parse failure, so callers must catch it; a file
        /// holding only JSON null yields the default of T.
        /// </summary>
        internal static T LoadFromFile<T>(string file)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error LoadFromFile - SettingsIO ");
                throw;
            }
        }

        /// <summary>
        /// Writes indented JSON and replaces any existing file; failures are logged and reported as
        /// false instead of thrown.
        /// </summary>
        internal static bool SaveToFile(object obj, string file)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(file, jsonString);
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error SaveToFile - SettingsIO ");
                return false;
            }
        }
    }
}
