/*
 * Represents a barcode read from a page region: its decoded text, code type name, a confidence
 * number and an angle, plus the Page and Rectangle kept by PageArea. Every value is fixed at
 * construction through private setters.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class PageBarcodeArea : PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string barcodeValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codeType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int confidenceValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double angleValue;

        public PageBarcodeArea(
            string value, string codeTypeName, int confidence, double angle, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            // These checks run after the base constructor has already stored page and rectangle. A
            // null argument still throws before the caller receives the object.
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            // A null value or type name becomes an empty string, so Value and CodeTypeName are
            // never null. Confidence and angle are stored without any range check.
            Value = value ?? string.Empty;
            CodeTypeName = codeTypeName ?? string.Empty;
            Confidence = confidence;
            Angle = angle;
        }

        public string Value
        {
            get
            {
                return barcodeValue;
            }
            private set
            {
                barcodeValue = value;
            }
        }

        public string CodeTypeName
        {
            get
            {
                return codeType;
            }
            private set
            {
                codeType = value;
            }
        }

        public int Confidence
        {
            get
            {
                return confidenceValue;
            }
            private set
            {
                confidenceValue = value;
            }
        }

        public double Angle
        {
            get
            {
                return angleValue;
            }
            private set
            {
                angleValue = value;
            }
        }
    }
}
