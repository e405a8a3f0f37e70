namespace ZenviNor.FileFormats.Cad.Dwg.AppInfo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="AppInfoData18" />
    /// </summary>
    [ComVisible(false)]
    public class AppInfoData18 : AppInfoData
    {
        /// <summary>
        /// Defines the unknown1
        /// </summary>
        protected uint unknown1;

        /// <summary>
        /// Defines the unknown2
        /// </summary>
        protected string unknown2;

        /// <summary>
        /// Defines the productXML
        /// </summary>
        protected string productXML;

        /// <summary>
        /// Defines the innerAppInfo
        /// </summary>
        private readonly AppInfoData innerAppInfo = new AppInfoData();

        /// <summary>
        /// Gets or sets the Unknown1
        /// </summary>
        public uint Unknown1
        {
            // A plain stored value; nothing in this class reads it.
            get { return unknown1; }
            set { unknown1 = value; }
        }

        /// <summary>
        /// Gets or sets the Unknown2
        /// </summary>
        public string Unknown2
        {
            // Stored as text, unlike the uint field of the same name in AppInfoData21.
            get { return unknown2; }
            set { unknown2 = value; }
        }

        /// <summary>
        /// Gets or sets the ProductXml
        /// </summary>
        public string ProductXml
        {
            // The XML text is kept as given, and nothing here parses or checks it.
            get { return productXML; }
            set { productXML = value; }
        }
    }
}
