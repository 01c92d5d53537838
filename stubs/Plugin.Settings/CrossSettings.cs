// Stand-in for the Plugin.Settings package, which no registry here serves: only the members that
// LocalStorage calls. The values live in one XML file beside the running program, read and
// written on every call, so they outlast the program; deleting the file empties the store.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "Plugin.Settings.xml");

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            XElement entry = Entry(Load(), key);
            if (entry == null)
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(entry.Value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void AddOrUpdateValue<T>(string key, T value)
        {
            XDocument document = Load();
            Entry(document, key)?.Remove();
            document.Root.Add(new XElement("value", new XAttribute("key", key),
                Convert.ToString(value, CultureInfo.InvariantCulture)));
            document.Save(FilePath);
        }

        static XDocument Load()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("settings"));
        }

        static XElement Entry(XDocument document, string key)
        {
            return document.Root.Elements("value").FirstOrDefault(e => (string)e.Attribute("key") == key);
        }
    }
}
