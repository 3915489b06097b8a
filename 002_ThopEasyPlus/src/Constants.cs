using System;
using System.Collections.Generic;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;

namespace ThopEasyPlus
{
    /// <summary>
    /// Numeric values start at 1 and give the export column order; renumbering changes the order of
    /// exported columns.
    /// </summary>
    public enum ExportColumnDefinitions
    {
        Date = 1,
        PresetPressureData = 2,
        PressureData = 3,
        FlowData = 4,
        FluidData = 5,
        EventData = 6,
    }

    public enum GenderType
    {
        Male = 0,
        Female,
    }

    /// <summary>
    /// The default unit is KiloPascal, which is 0 and also the value of an uninitialized field.
    /// </summary>
    public enum PressureUnit
    {
        KiloPascal = 0,
        MilliBar,
        MillimetersOfMercury,
        CentimeterOfWater
    }

    public static class Constants
    {
        public const string EmptySerial = "#######";
        public const string EmptyProduct = "Unknown";
        public const string DefaultExtensionLog = ".log";
        public const bool DefaultPurgingEnabledValue = true;
        /// <summary>
        /// Used as a tolerance for therapy length; 1 hour is 36,000,000,000 ticks.
        /// </summary>
        public static readonly TimeSpan ShortestToleratedTherapyDuration = new TimeSpan(1, 0, 0); // 1 h

        /// <summary>
        /// This is a file-dialog filter pattern with a wildcard, not a bare extension like
        /// DefaultExtensionLog.
        /// </summary>
        public const string DefaultExtensionThopEasyPlus = "*.tphx";

        #region Identifier

        public const string GraphViewContentId = "GraphView";

        public const string TherapyViewContentId = "TherapyView";
        public const string EventViewContentId = "EventView";
        public const string TherapyPane = "TherapyPane";
        public const string EventPane = "EventPane";

        public const string GrabbingHandUrl = @"Resources/Cursor/GrabbingHand.cur";

        #endregion

        /// <summary>
        /// Each zoom step scales the visible range by this factor, so a 10 kPa span becomes 6 kPa.
        /// </summary>
        public const double ZoomFactorY = 0.6;
        /// <summary>
        /// Each zoom step scales the time range by this factor, so a 10 day span becomes 8 days.
        /// </summary>
        public const double ZoomFactorX = 0.8;

        /// <summary>
        /// Colors are packed as 0xAARRGGBB; 0x88 alpha is about half transparent and 0xFF is
        /// opaque.
        /// </summary>
        public const uint TimeGridColor = 0xFF808080;


        // Default pressure slider value
        public const double PressureSliderMinValueInKPa = 1;
        public const double PressureSliderDefaultMaxValueInKPa = 10;
        public const uint PressureLineColor = 0xFF808080;
        public const uint PressureGridColor = 0x88D3D3D3;
        public const uint PressureFillColor = 0x88D3D3D3;

        // Default flow slider value
        public const double FlowSliderMinValue = 100.0;
        public const double FlowSliderDefaultMaxValue = 10000.0;
        public const uint FlowLineColor = 0xFF0000FF;
        public const uint FlowGridColor = 0xFF337DFF;

        // Default fluid slider value
        public const double FluidSliderMinValue = 100.0;
        public const double FluidSliderDefaultMaxValue = 10000.0;
        public const uint FluidLineColor = 0xFFFFA500;
        public const uint FluidGridColor = 0x88FFA500;

        // To compare 'double' values
        public const double Epsilon = 1e-15;

        // Target number of ticks per axis
        public const double NumberOfTicksPerAxis = 10.0;

        // Minimum number of pressure measurement to display visualization of pressure breaths
        public const int MinimumMeasuredPressurePoints = 5;

        /// <summary>
        /// This is the most entries the recently used files list holds.
        /// </summary>
        public const int RecentlyUsedFilesListSize = 10;

        // Contains the amount how often the evaluation of the data is allowed to fail until it gives up.
        public const uint MaximumTherapyLogFileErrors = 20;

        // When reading therapy files from the pump, and no pump file is found
        // Which pump type should be used by default
        public const PumpType DefaultPumpType = PumpType.Thopaz;

        public const string PressureAxisKey = "PressureAxisKey";
        public const string FlowAxisKey = "FlowAxisKey";
        public const string FluidAxisKey = "FluidAxisKey";
        
        /// <summary>
        /// This is the zoom-out limit. Despite the name, the value is a TimeSpan and not a count of
        /// days.
        /// </summary>
        public static readonly TimeSpan LargestZoomRangeInDays = new TimeSpan(100, 0, 0, 0); // 100 days
        /// <summary>
        /// This is the zoom-in limit, one day.
        /// </summary>
        public static readonly TimeSpan SmallestZoomRangeInDays = new TimeSpan(1, 0, 0, 0); // 1 day
        public const PressureUnit DefaultPressureUnit = PressureUnit.KiloPascal;
        public const int ZipCompressionLevel = 6;

        /// <summary>
        /// Both pump types currently share the same log file version value.
        /// </summary>
        public const uint ThopazTherapyLogFileVersion = 2000;
        public const uint ThopazPlusTherapyLogFileVersion = 2000;

        public const string DataModelVersion = "1.0.0";
        public const string ProgramNameInternal = "ThopEasyPlus";
        public const string ProgramName = "ThopEasy+";
        public const string ThopazPlusPumpName = "Thopaz+";
        public const string ThopazPumpName = "Thopaz";

        /// <summary>
        /// These paths are relative to the Windows directory and are collected for support.
        /// </summary>
        public static readonly List<string> SupportRelevantWindowsFiles = new List<string>
        {
            @"setupapi.log", 
            @"inf\setupapi.dev.log", 
            @"inf\setupapi.app.log" 
        };
        /// <summary>
        /// The communication DLL reads this logger configuration file name.
        /// </summary>
        public const string ComLibLoggerConfigFile = @"ComLib.log4cxxConfig.xml";
    }

    // Defines the mode which is used by the application.
    public enum ApplicationRunningMode
    {
        DevelopmentMode,
        ReleaseMode
    }
}
