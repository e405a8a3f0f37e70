/*
 * Defines a fixed set of named page sizes. Each one is an Enumeration value with a key, a display
 * name, and a width and height that UnitConverter computes once, when the static fields are
 * initialized. The constructor is private, so callers get sizes from the static fields or from the
 * internal Create factory, which wraps dimensions the caller supplies. GetWidth and GetHeight are
 * the internal way to read those dimensions. Nothing changes them after construction.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    [Serializable]
    [ComVisible(false)]
    public sealed class PageSize : Enumeration
    {
        /// <summary>
        /// Both fields are readonly and assigned only in the constructor, so an instance's
        /// dimensions never change. They are stored as double, although Create takes float
        /// arguments.
        /// </summary>
        private readonly double _pageWidth;
        private readonly double _pageHeight;

        /// <summary>
        /// New sizes come only from the static fields below or from Create. The key and display
        /// name go to the Enumeration base.
        /// </summary>
        private PageSize(string value, string displayName, double pageWidth, double pageHeight)
            : base(value, displayName)
        {
            _pageWidth = pageWidth;
            _pageHeight = pageHeight;
        }

        /// <summary>
        /// Each width and height passes through UnitConverter during type initialization. GetWidth
        /// and GetHeight return the converted result.
        /// </summary>
        public static readonly PageSize A3 = new PageSize("a3", "A3", UnitConverter.PointsToMillimetres(297f), UnitConverter.PointsToMillimetres(420f));
        public static readonly PageSize A4 = new PageSize("a4", "A4", UnitConverter.PointsToMillimetres(210f), UnitConverter.PointsToMillimetres(297f));
        public static readonly PageSize A5 = new PageSize("a5", "A5", UnitConverter.PointsToMillimetres(148f), UnitConverter.PointsToMillimetres(210f));
        public static readonly PageSize B4 = new PageSize("b4", "B4", UnitConverter.PointsToMillimetres(250f), UnitConverter.PointsToMillimetres(353f));
        public static readonly PageSize B5 = new PageSize("b5", "B5", UnitConverter.PointsToMillimetres(176f), UnitConverter.PointsToMillimetres(250f));
        /// <summary>
        /// Custom holds the same fixed numbers as A4; the dimensions given to
        /// PdfQuavaLioptions.PageWidth and PageHeight are kept there, not in this instance.
        /// </summary>
        public static readonly PageSize Custom = new PageSize("custom", "Custom", UnitConverter.PointsToMillimetres(210f), UnitConverter.PointsToMillimetres(297f));
        public static readonly PageSize EnvelopeDL = new PageSize("envelope", "EnvelopeDL", UnitConverter.PointsToMillimetres(110f), UnitConverter.PointsToMillimetres(220f));
        /// <summary>
        /// From Executive onward the dimensions are given to InchesToPoints, not to
        /// PointsToMillimetres as above.
        /// </summary>
        public static readonly PageSize Executive = new PageSize("executive", "Executive", UnitConverter.InchesToPoints(7.25f), UnitConverter.InchesToPoints(10.5f));
        public static readonly PageSize Folio = new PageSize("folio", "Folio", UnitConverter.InchesToPoints(8.5f), UnitConverter.InchesToPoints(13f));
        public static readonly PageSize Ledger = new PageSize("ledger", "Ledger", UnitConverter.InchesToPoints(17f), UnitConverter.InchesToPoints(11f));
        public static readonly PageSize Legal = new PageSize("legal", "Legal", UnitConverter.InchesToPoints(8.5f), UnitConverter.InchesToPoints(14f));
        public static readonly PageSize Letter = new PageSize("letter", "letter", UnitConverter.InchesToPoints(8.5f), UnitConverter.InchesToPoints(11f));
        public static readonly PageSize Paper10x14 = new PageSize("paper10x14", "Paper10x14", UnitConverter.InchesToPoints(10f), UnitConverter.InchesToPoints(14f));
        public static readonly PageSize Paper11x17 = new PageSize("paper11x17", "Paper11x17", UnitConverter.InchesToPoints(11f), UnitConverter.InchesToPoints(17f));
        public static readonly PageSize Quarto = new PageSize("quarto", "Quarto", UnitConverter.InchesToPoints(8.47f), UnitConverter.InchesToPoints(10.83f));
        public static readonly PageSize Statement = new PageSize("statement", "Statement", UnitConverter.InchesToPoints(8.5f), UnitConverter.InchesToPoints(5.5f));
        public static readonly PageSize Tabloid = new PageSize("tabloid", "Tabloid", UnitConverter.InchesToPoints(11f), UnitConverter.InchesToPoints(17f));
        /// <summary>
        /// Zero width and height; PdfQuavaLioptions uses this as its starting page size.
        /// </summary>
        public static readonly PageSize Unset = new PageSize("unset", "Unset", 0, 0);

        /// <summary>
        /// Each call builds a new instance with the same "custom" key and display name as Custom,
        /// but with the dimensions given. The floats widen to double without loss.
        /// </summary>
        internal static PageSize Create(float pageWidth, float pageHeight)
        {
            return new PageSize("custom", "Custom", pageWidth, pageHeight);
        }

        /// <summary>
        /// Returns the value stored at construction, which is zero for Unset.
        /// </summary>
        internal double GetWidth()
        {
            return _pageWidth;
        }

        internal double GetHeight()
        {
            return _pageHeight;
        }
    }
}
