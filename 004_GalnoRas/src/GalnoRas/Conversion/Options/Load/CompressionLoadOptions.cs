using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents compression load options.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class CompressionLoadOptions : LoadOptions, IDocumentsContainerLoadOptions
    {
        private readonly bool quavaLiowner;

        private readonly bool quavaLiowned;

        private int depth;

        private string password;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompressionLoadOptions"/> class.
        /// </summary>
        public CompressionLoadOptions()
        {
            // Both flags are readonly and set only here, so every instance has QuavaLiowner false
            // and QuavaLiowned true.
            this.quavaLiowner = false;
            this.quavaLiowned = true;
            // Depth defaults to 3 levels. The setter stores any value, including 0 or negatives.
            this.Depth = 3;
        }

        /// <summary>
        /// Specifies Source document format.
        /// </summary>
        public CompressionFileType Format
        {
            get { return (CompressionFileType)base.Format; }
            set { base.Format = value; }
        }

        /// <summary>
        /// Specifies whether need to convert the archive itself.
        /// </summary>
        public bool QuavaLiowner
        {
            get
            {
                return this.quavaLiowner;
            }
        }

        /// <summary>
        /// Specifies whether need to convert the owned files from the archive.
        /// </summary>
        public bool QuavaLiowned
        {
            get
            {
                return this.quavaLiowned;
            }
        }

        /// <summary>
        /// Specifies the levels of archives converting.
        /// </summary>
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// Specifies the archive password.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// QuavaLiowner and QuavaLiowned are the same on every instance, so only Format, Depth and
        /// Password can tell two options apart.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
            yield return Password;
        }
    }
}
