using System;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Contains possible HTML rendering modes available for conversion from DOC
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class HtmlRenderingModes : Enumeration
    {
        /// <summary>
        /// Render flow layout
        /// </summary>
        public static readonly HtmlRenderingModes Flow = new HtmlRenderingModes("flow", "Flow rendering mode");

        /// <summary>
        /// Render absolutely positioned layout
        /// </summary>
        public static readonly HtmlRenderingModes AbsolutePositioning = new HtmlRenderingModes("absolute", "Absolute positioning");
    }
}
