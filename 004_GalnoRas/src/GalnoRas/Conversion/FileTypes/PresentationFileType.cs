/*
 * Declares the PowerPoint and OpenDocument presentation formats as static instances, an empty list
 * of excluded target types, and the option factories. Both overrides set Format to the instance
 * they are called on, so load and conversion options both name the presentation format in use.
 */
namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains presentation file types
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public sealed partial class PresentationFileType : FileType
    {
        /// <summary>
        /// Each field name here matches its extension, so FromExtension resolves these through the
        /// dictionary key without the fallback scan.
        /// </summary>
        public static readonly PresentationFileType Ppt = new PresentationFileType("ppt", "PowerPoint Presentation");

        public static readonly PresentationFileType Pps = new PresentationFileType("pps", "PowerPoint Slide Show");

        public static readonly PresentationFileType Pptx = new PresentationFileType("pptx", "PowerPoint Open XML Presentation");

        public static readonly PresentationFileType Ppsx = new PresentationFileType("ppsx", "PowerPoint Open XML Slide Show");

        /// <summary>
        /// Odp and Fodp have their own description text. The extension is also shown in
        /// Description, for example "OpenDocument Presentation (odp)".
        /// </summary>
        public static readonly PresentationFileType Odp = new PresentationFileType("odp", "OpenDocument Presentation");

        public static readonly PresentationFileType Otp = new PresentationFileType("otp", "OpenDocument Presentation Template");

        public static readonly PresentationFileType Potx = new PresentationFileType("potx", "PowerPoint Open XML Presentation Template");

        public static readonly PresentationFileType Pot = new PresentationFileType("pot", "PowerPoint Template");

        public static readonly PresentationFileType Potm = new PresentationFileType("potm", "PowerPoint Open XML Macro-Enabled Presentation Template");

        public static readonly PresentationFileType Pptm = new PresentationFileType("pptm", "PowerPoint Open XML Macro-Enabled Presentation");

        public static readonly PresentationFileType Ppsm = new PresentationFileType("ppsm", "PowerPoint Open XML Macro-Enabled Slide");

        public static readonly PresentationFileType Fodp = new PresentationFileType("fodp", "OpenDocument Flat XML Presentation");

        /// <summary>
        /// Empty, so every presentation format declared here stays available as a conversion
        /// target.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[] { };

        /// <summary>
        /// Unlike the GIS and PDF types, the load options here carry the format too.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new PresentationLoadOptions()
            {
                Format = this
            };
        }

        internal override QuavaLioptions GetQuavaLioptions()
        {
            return new PresentationQuavaLioptions()
            {
                Format = this
            };
        }
    }
}
