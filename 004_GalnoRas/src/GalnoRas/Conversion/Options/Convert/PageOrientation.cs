using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class PageOrientation : Enumeration
    {
        /// <summary>
        /// PdfQuavaLioptions starts with Default until a caller picks Landscape or Portrait.
        /// </summary>
        public static PageOrientation Default = new PageOrientation("default", "Default");
        public static PageOrientation Landscape = new PageOrientation("landscape", "Landscape");
        public static PageOrientation Portrait = new PageOrientation("portrait", "Portrait");
    }
}
