using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks the method the runtime calls once the test assembly is loaded (C# 9); .NET Framework
    /// does not declare it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace ThopEasyPlus.Tests
{
    /// <summary>
    /// Tests that change Properties.Settings.Default, ServiceLocator.Current or the per-user files
    /// (settings, recently used files, logs) run one after the other in this collection.
    /// </summary>
    [CollectionDefinition(Name)]
    public class ApplicationStateCollection
    {
        public const string Name = "ApplicationState";
    }

    internal static class TestEnvironment
    {
        /// <summary>
        /// Before any test: the program's per-user files go to a folder of this run under the temp
        /// folder, removed when the tests end, and the therapy log folder setting points there, as
        /// an empty one makes SettingsReader create the default folder in the home folder.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepUserFilesInTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ThopEasyPlus.Tests." + Guid.NewGuid());
            // Mono takes LocalApplicationData from XDG_DATA_HOME.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Properties.Settings.Default.TherapyLogDirectory = folder;
            EventHandler delete = (sender, args) =>
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            };
            AppDomain.CurrentDomain.DomainUnload += delete;
            AppDomain.CurrentDomain.ProcessExit += delete;
        }
    }
}
