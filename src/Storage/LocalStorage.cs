/*
 * Static helpers that store and read typed key-value pairs (string, double, int, bool) through the
 * cross-platform settings plugin. Each setter adds the key or overwrites its value, and each
 * getter returns the stored value or the caller's default when the key is absent.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace PerfectPitchPractice.Storage
{
  public class LocalStorage
  {
    /// <summary>
    /// Expression-bodied, so CrossSettings.Current is fetched again on every call instead of being
    /// cached in a field.
    /// </summary>
    static ISettings AppSettings => CrossSettings.Current;

    public static void SetValue(string key, string value)
    {
      AppSettings.AddOrUpdateValue(key, value);
    }

    public static string GetValue(string key, string defaultValue)
    {
      return AppSettings.GetValueOrDefault(key, defaultValue);
    }

    public static void SetValueDouble(string key, double value)
    {
      AppSettings.AddOrUpdateValue(key, value);
    }

    public static double GetValueDouble(string key, double defaultValue)
    {
      return AppSettings.GetValueOrDefault(key, defaultValue);
    }

    public static void SetValueInt(string key, int value)
    {
      AppSettings.AddOrUpdateValue(key, value);
    }

    public static int GetValueInt(string key, int defaultValue)
    {
      return AppSettings.GetValueOrDefault(key, defaultValue);
    }

    public static void SetValueBool(string key, bool value)
    {
      AppSettings.AddOrUpdateValue(key, value);
    }

    public static bool GetValueBool(string key, bool defaultValue)
    {
      return AppSettings.GetValueOrDefault(key, defaultValue);
    }

  }
}
