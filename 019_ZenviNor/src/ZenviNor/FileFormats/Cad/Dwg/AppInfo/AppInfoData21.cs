namespace ZenviNor.FileFormats.Cad.Dwg.AppInfo
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="AppInfoData21" />
    /// </summary>
    [ComVisible(false)]
    public class AppInfoData21 : AppInfoData
    {
        /// <summary>
        /// Defines the unknown1
        /// </summary>
        protected uint unknown1;

        /// <summary>
        /// Defines the unknown2
        /// </summary>
        protected uint unknown2;

        /// <summary>
        /// Defines the versionData
        /// </summary>
        protected byte[] versionData;

        /// <summary>
        /// Defines the version
        /// </summary>
        protected string version;

        /// <summary>
        /// Defines the commentData
        /// </summary>
        protected byte[] commentData;

        /// <summary>
        /// Defines the comment
        /// </summary>
        protected string comment;

        /// <summary>
        /// Defines the productData
        /// </summary>
        protected byte[] productData;

        /// <summary>
        /// Defines the product
        /// </summary>
        protected string product;

        /// <summary>
        /// Gets or sets the Unknown1
        /// </summary>
        public uint Unknown1
        {
            // A plain stored value; nothing in this class interprets it.
            get { return unknown1; }
            set { unknown1 = value; }
        }

        /// <summary>
        /// Gets or sets the Unknown2
        /// </summary>
        public uint Unknown2
        {
            get { return unknown2; }
            set { unknown2 = value; }
        }

        /// <summary>
        /// Gets or sets the VersionData
        /// </summary>
        public byte[] VersionData
        {
            // The raw bytes and the Version string are separate fields, so setting one never
            // updates the other.
            get { return versionData; }
            set { versionData = value; }
        }

        /// <summary>
        /// Gets or sets the Version
        /// </summary>
        public string Version
        {
            // Stored on its own, apart from VersionData and from the inherited AppInfoVersion.
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets or sets the CommentData
        /// </summary>
        public byte[] CommentData
        {
            // The same array reference is returned, so changes made by a caller show up here.
            get { return commentData; }
            set { commentData = value; }
        }

        /// <summary>
        /// Gets or sets the Comment
        /// </summary>
        public string Comment
        {
            // Kept apart from CommentData, so the two can differ if only one is set.
            get { return comment; }
            set { comment = value; }
        }

        /// <summary>
        /// Gets or sets the ProductData
        /// </summary>
        public byte[] ProductData
        {
            // Raw product bytes, stored apart from the Product string.
            get { return productData; }
            set { productData = value; }
        }

        /// <summary>
        /// Gets or sets the Product
        /// </summary>
        public string Product
        {
            // Nothing here keeps this text in step with ProductData.
            get { return product; }
            set { product = value; }
        }
    }
}
