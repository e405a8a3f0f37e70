/*
 * Defines the seven format families with ids 1 to 7 as static instances. GetAll<FormatFamilies>
 * and the base class's explicit casts from string and int resolve against these fields.
 */
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Formats
{
    [ComVisible(false)]
    public partial class FormatFamilies : FormatFamilyBase
    {
        public static readonly FormatFamilies EBook = new FormatFamilies(1, "eBook");

        public static readonly FormatFamilies Email = new FormatFamilies(2, "Email");

        /// <summary>
        /// The space in "Fixed Layout" matters to name comparisons, which ignore only case.
        /// </summary>
        public static readonly FormatFamilies FixedLayout = new FormatFamilies(3, "Fixed Layout");

        public static readonly FormatFamilies Presentation = new FormatFamilies(4, "Presentation");

        public static readonly FormatFamilies Spreadsheet = new FormatFamilies(5, "Spreadsheet");

        public static readonly FormatFamilies Textual = new FormatFamilies(6, "Textual");

        public static readonly FormatFamilies WordProcessing = new FormatFamilies(7, "WordProcessing");
    }
}
