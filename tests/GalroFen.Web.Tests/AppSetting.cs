using System;
using System.Configuration;

/// <summary>
/// Sets one appSettings key in the test configuration file, as a host program's configuration
/// would, and puts the previous value back on Dispose.
/// </summary>
internal sealed class AppSetting : IDisposable
{
    private readonly string m_key;
    private readonly string m_previous;

    public AppSetting(string key, string value)
    {
        m_key = key;
        KeyValueConfigurationElement previous = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
        m_previous = previous == null ? null : previous.Value;
        Write(value);
    }

    public void Dispose()
    {
        Write(m_previous);
    }

    private void Write(string value)
    {
        Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        config.AppSettings.Settings.Remove(m_key);
        if (value != null)
        {
            config.AppSettings.Settings.Add(m_key, value);
        }
        config.Save();
    }
}
