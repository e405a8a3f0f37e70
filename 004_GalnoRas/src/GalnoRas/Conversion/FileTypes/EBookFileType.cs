/*
 * Defines three e-book formats as static instances and supplies their load and conversion options.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class EBookFileType : FileType
    {
        public static readonly EBookFileType Epub = new EBookFileType("epub", "Open eBook File");

        public static readonly EBookFileType Mobi = new EBookFileType("mobi", "Mobipocket eBook");

        public static readonly EBookFileType Azw3 = new EBookFileType("azw3", "Amazon Kindle’s proprietary e-book file format");

        /// <summary>
        /// Empty, so no e-book type is excluded as a target.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[0];

        internal override LoadOptions CreateLoadOptions()
        {
            // Unlike the conversion options below, these load options are created without Format,
            // so they do not record which e-book type made them.
            return new EBookLoadOptions();
        }

        internal override QuavaLioptions CreateQuavaLioptions()
        {
            return new EBookQuavaLioptions
            {
                Format = this
            };
        }
    }
}
