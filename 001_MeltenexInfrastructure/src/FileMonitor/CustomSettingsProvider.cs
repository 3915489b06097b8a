/*
 * Stores user-scoped settings as XML in one file. Each read and each write loads the whole file
 * again and looks up setting elements by their name attribute. A write updates or appends
 * elements, creates the folder, and saves the whole tree back. Reads return every property asked
 * for, while writes keep only user-scoped ones. The path is derived from ApplicationName on each
 * access, so changing the name moves all later reads and writes to another file.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Meltenex.Infrastructure.FileMonitor
{
    /// <summary>
    /// Keeps the user-scoped settings in one file,
    /// &lt;LocalAppData&gt;\Meltenex\&lt;ApplicationName&gt;\UserConfig\user.config. A setting that
    /// the file does not hold gets its DefaultSettingValue.
    /// </summary>
    public class CustomSettingsProvider : SettingsProvider
    {
        public CustomSettingsProvider()
        {
            // The settings framework sets the name again after Initialize; this covers a provider
            // made by hand.
            var entryAssembly = Assembly.GetEntryAssembly();
            this.ApplicationName = entryAssembly != null ? entryAssembly.GetName().Name : string.Empty;
        }

        public override string ApplicationName { get; set; }

        public string UserConfigFile
        {
            get
            {
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(localAppData, "Meltenex", this.ApplicationName, "UserConfig", "user.config");
            }
        }

        /// <summary>
        /// The settings framework calls this with null name and config.
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            // A null or empty name falls back to the class name, because the base Initialize
            // rejects a null or empty name.
            base.Initialize(string.IsNullOrEmpty(name) ? this.GetType().Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement root = this.LoadUserSettings();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                XElement stored = FindSetting(root, property.Name);
                var value = new SettingsPropertyValue(property);
                // A missing element yields the property's default string, which the framework
                // deserializes from SerializedValue. IsDirty false marks the freshly loaded value
                // as unchanged.
                value.SerializedValue = stored != null ? stored.Value : property.DefaultValue;
                value.IsDirty = false;
                values.Add(value);
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            XElement root = this.LoadUserSettings();
            foreach (SettingsPropertyValue value in collection)
            {
                // Application-scoped values are skipped, so they never reach the file.
                if (!(value.Property.Attributes[typeof(UserScopedSettingAttribute)] is UserScopedSettingAttribute))
                {
                    continue;
                }

                XElement stored = FindSetting(root, value.Name);
                if (stored == null)
                {
                    // A setting written for the first time gets a new setting element with a name
                    // attribute. An existing one is updated in place, so each name appears once in
                    // a file written by this class.
                    stored = new XElement("setting", new XAttribute("name", value.Name));
                    root.Add(stored);
                }

                // A null serialized value ends up as empty element text, and on the next read that
                // empty string is returned rather than the default.
                stored.Value = Convert.ToString(value.SerializedValue) ?? string.Empty;
                value.IsDirty = false;
            }

            string file = this.UserConfigFile;
            // XElement.Save does not create folders, so the directory is made first. The whole
            // file is rewritten, including settings loaded at the start and left untouched.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            root.Save(file);
        }

        private XElement LoadUserSettings()
        {
            string file = this.UserConfigFile;
            return File.Exists(file) ? XElement.Load(file) : new XElement("userSettings");
        }

        private static XElement FindSetting(XElement root, string name)
        {
            // The first element with a matching name attribute wins. An element without the
            // attribute casts to null and matches no name.
            return root.Elements("setting").FirstOrDefault(setting => (string)setting.Attribute("name") == name);
        }
    }
}
