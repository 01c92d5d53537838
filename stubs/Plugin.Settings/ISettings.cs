// Stand-in for Plugin.Settings' settings interface: the two members that LocalStorage calls, for
// each value type it stores (string, double, int and bool).
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        void AddOrUpdateValue<T>(string key, T value);
    }
}
