using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Options for converting to web format
    /// </summary>
    [Serializable]
    [ComVisibleAttribute(false)]
    public class WebQuavaLioptions : CommonQuavaLioptions<WebFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebQuavaLioptions"/> class.
        /// </summary>
        public WebQuavaLioptions()
        {
            // Defaults are HTML output at 100% zoom with fixed layout and visible borders. UsePdf
            // and EmbedFontResources stay false.
            Format = WebFileType.Html;
            Zoom = 100;
            FixedLayout = true;
            FixedLayoutShowBorders = true;
        }

        /// <summary>
        /// Use PDF as an intermediate format (default is false but some shared files such as EML may require extra conversion to PDF)
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use PDF]; otherwise, <c>false</c>.
        /// </value>
        public bool UsePdf { get; set; }

        /// <summary>
        /// True value - positioning is done by absolute coordinates, white spaces preserved in text formatting. False value - positioning is done by relative coordinates.
        /// </summary>
        public bool FixedLayout { get; set; }

        /// <summary>
        /// False value - table borders, image borders and text format marks are not visible. True value - table borders, image borders and text formatting marks are visible.
        /// </summary>
        public bool FixedLayoutShowBorders { get; set; }

        /// <summary>
        /// 20 to 200 value - page heigth and width in %. 100 value - as is on original page.
        /// </summary>
        public int Zoom { get; set; }

        /// <summary>
        /// Embed Font resource while stylesheet converting.
        /// </summary>
        public bool EmbedFontResources { get; set; }


        /// <summary>
        /// Base-class settings are compared together with the web-specific ones. A new property
        /// must be added here, or it is ignored by equality.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            // Watermark is itself a ValueObject, so two separate watermark instances with equal
            // settings still compare equal.
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return UsePdf;
            yield return FixedLayout;
            yield return FixedLayoutShowBorders;
            yield return Zoom;
            yield return EmbedFontResources;
        }
    }

}
