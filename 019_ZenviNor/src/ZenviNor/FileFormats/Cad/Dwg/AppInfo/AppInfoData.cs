namespace ZenviNor.FileFormats.Cad.Dwg.AppInfo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="AppInfoData" />
    /// </summary>
    [ComVisible(false)]
    public class AppInfoData
    {
        /// <summary>
        /// Defines the appInfoName
        /// </summary>
        private string appInfoName;

        /// <summary>
        /// Defines the appInfoVersion
        /// </summary>
        private string appInfoVersion;

        /// <summary>
        /// Gets or sets the AppInfoName
        /// </summary>
        public string AppInfoName
        {
            // The value is stored and returned as given; null and empty names pass through
            // unchanged.
            get { return appInfoName; }
            set { appInfoName = value; }
        }

        /// <summary>
        /// Gets or sets the AppInfoVersion
        /// </summary>
        public string AppInfoVersion
        {
            // The version is kept as text, and nothing here parses or checks it.
            get { return appInfoVersion; }
            set { appInfoVersion = value; }
        }
    }
}
