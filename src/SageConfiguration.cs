using System.Configuration;

namespace OBLENIA
{
    /// <summary>
    /// Label settings kept in the appSettings of the running program's configuration file.
    /// </summary>
    public class SageConfiguration
    {
        /// <summary>
        /// A key that is not set gives an empty string.
        /// </summary>
        public string GetLabelConfigSettings(string pstrKey)
        {
            KeyValueConfigurationElement lobjSetting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[pstrKey];
            return lobjSetting == null ? string.Empty : lobjSetting.Value;
        }

        public void SaveLabelFilePathSettings(string pstrValue, string pstrKey)
        {
            Configuration lobjConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            lobjConfig.AppSettings.Settings.Remove(pstrKey);
            lobjConfig.AppSettings.Settings.Add(pstrKey, pstrValue);
            lobjConfig.Save(ConfigurationSaveMode.Modified);
        }
    }
}
