/*
 * Lists three font subsetting choices as Enumeration values (None, SubsetAllFonts and
 * SubsetEmbeddedFontsOnly), each with a key and a display name spelled the same.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    [Serializable]
    [ComVisible(false)]
    public sealed partial class PdfFontSubsetStrategy : Enumeration
    {
        public static PdfFontSubsetStrategy None = new PdfFontSubsetStrategy("none", "None");
        public static PdfFontSubsetStrategy SubsetAllFonts = new PdfFontSubsetStrategy("subsetAllFonts", "SubsetAllFonts");
        public static PdfFontSubsetStrategy SubsetEmbeddedFontsOnly = new PdfFontSubsetStrategy("subsetEmbeddedFontsOnly", "SubsetEmbeddedFontsOnly");
    }
}
