/*
 * Checks that settings saved through Properties.Settings.Default can be read by a separately
 * created CustomSettingsProvider. It also checks that an application name with nothing stored
 * yields the default values.
 */
using System;
using System.IO;
using Meltenex.Infrastructure.FileMonitor;
using Xunit;

namespace ThopEasyPlus.Tests.Settings
{
    [Collection(ApplicationStateCollection.Name)]
    public class CustomSettingsProviderTests
    {
        [Fact]
        public void SettingsSavedThroughSettingsDefaultAreReadByAFreshProvider()
        {
            var settings = Properties.Settings.Default;
            // The value is unique, so a match cannot come from an earlier run.
            string hospital = "Ward " + Guid.NewGuid();
            settings.HospitalName = hospital;
            settings.Save();
            // Settings.Default uses the provider registered under the class name. Its
            // ApplicationName decides which stored settings the fresh provider reads.
            var savingProvider = (CustomSettingsProvider)settings.Providers[nameof(CustomSettingsProvider)];

            var provider = new CustomSettingsProvider();
            provider.Initialize(null, null);
            provider.ApplicationName = savingProvider.ApplicationName;
            var values = provider.GetPropertyValues(settings.Context, settings.Properties);

            Assert.Equal(hospital, values["HospitalName"].PropertyValue);
            // The user config file the fresh provider points at exists after Save.
            Assert.True(File.Exists(provider.UserConfigFile));

            // Nothing stored yet: the DefaultSettingValue is returned.
            provider.ApplicationName = "NoSavedSettings" + Guid.NewGuid();
            values = provider.GetPropertyValues(settings.Context, settings.Properties);
            Assert.Equal(1164, values["MainWindowWidth"].PropertyValue);
        }
    }
}
