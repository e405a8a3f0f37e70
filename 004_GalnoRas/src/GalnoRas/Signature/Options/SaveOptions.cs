/*
 * Holds the save settings together with internal output settings and usage counters. Each instance
 * keeps its last recorded usage, while one static total adds up values from every instance.
 * RecordUsage updates both counters and forwards the value to UsageTracker. ResetUsage clears only
 * the instance value.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
    [ComVisible(false)]
    public class SaveOptions
    {
        private OutputSettings outputSettings;
        private double usage;
        private static double totalUsage;

        public SaveOptions()
        {
            Password = null;
            OverwriteExistingFiles = true;
            UseOriginalPassword = true;
            AddMissingExtenstion = false;
        }

        /// <summary>
        /// The parameterless constructor runs first, so only the overwrite flag differs from its
        /// defaults.
        /// </summary>
        public SaveOptions(bool overwriteExistingFile) : this()
        {
            OverwriteExistingFiles = overwriteExistingFile;
        }

        static SaveOptions()
        {
            SetTotalUsage(0d);
        }

        /// <summary>
        /// The initializer and the parameterless constructor both set true; the bool constructor is
        /// the only place it can start false.
        /// </summary>
        public bool OverwriteExistingFiles { get; set; } = true;
        public string Password { get; set; }
        public bool UseOriginalPassword { get; set; }
        public bool AddMissingExtenstion { get; set; }

        internal OutputSettings GetOutputSettings()
        {
            return outputSettings;
        }

        internal void SetOutputSettings(OutputSettings settings)
        {
            outputSettings = settings;
        }

        internal double GetUsage()
        {
            return usage;
        }

        internal void SetUsage(double value)
        {
            usage = value;
        }

        internal static double GetTotalUsage()
        {
            return totalUsage;
        }

        internal static void SetTotalUsage(double value)
        {
            totalUsage = value;
        }

        internal void RecordUsage(double progress)
        {
            SetUsage(progress);

            // Example: recording 0.5 and then 0.25 leaves usage at 0.25, while the total grows by
            // 0.75.
            SetTotalUsage(GetTotalUsage() + progress);

            UsageTracker.GetInstance().RecordDouble(progress);
        }

        internal virtual string GetLoadFormat(LoadOptions optionsLoad) => optionsLoad.GetResourceContext().ToString();

        /// <summary>
        /// The static total is not changed here.
        /// </summary>
        internal virtual void ResetUsage()
        {
            SetUsage(0d);
        }
    }
}
