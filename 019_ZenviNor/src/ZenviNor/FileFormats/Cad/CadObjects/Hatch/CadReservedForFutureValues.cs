/*
 * Keeps three optional reserved hatch values, each stored as a plain field holding a sentinel that
 * means absent: NaN for the double, short.MinValue and int.MinValue for the integers. The nullable
 * properties translate between the sentinel and null, and ReadReservedValues fills them from
 * optional code 463, 63 and 421 pairs in that order.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad Reserved For Future Values
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadReservedForFutureValues
    {
        /// <summary>
        /// Because the sentinel is an ordinary value of the type, assigning int.MinValue reads back
        /// as null; the same holds for short.MinValue and NaN on the other two properties.
        /// </summary>
        private int reservedIntValue = int.MinValue;
        private short reservedShortValue = short.MinValue;

        private double reservedDoubleValue = double.NaN;
        public CadReservedForFutureValues()
        {
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        public double? ReservedDoubleValue463
        {
            get { return double.IsNaN(reservedDoubleValue) ? (double?)null : reservedDoubleValue; }
            set { reservedDoubleValue = value ?? double.NaN; }
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        public short? ReservedShortValue63
        {
            get { return reservedShortValue == short.MinValue ? (short?)null : reservedShortValue; }
            set { reservedShortValue = value ?? short.MinValue; }
        }

        /// <summary>
        /// Reserved for future use.
        /// </summary>
        public int? ReservedIntValue421
        {
            get { return reservedIntValue == int.MinValue ? (int?)null : reservedIntValue; }
            set { reservedIntValue = value ?? int.MinValue; }
        }

        /// <summary>
        /// Each pair is consumed only when it carries the expected attribute, so absent values stay
        /// null; the first pair that does not match is returned for the caller to continue from.
        /// </summary>
        internal CadCodeValue ReadReservedValues(CadCodeValue codeValue, ICadFileFormatInfo reader)
        {
            if (codeValue.Attribute == CadEntityAttribute.Cad463)
            {
                ReservedDoubleValue463 = codeValue.GetDoubleValue();
                codeValue = reader.GetVersion();
            }
            if (codeValue.Attribute == CadEntityAttribute.Cad063)
            {
                ReservedShortValue63 = codeValue.GetShortValue();
                codeValue = reader.GetVersion();
            }
            if (codeValue.Attribute == CadEntityAttribute.Cad421)
            {
                ReservedIntValue421 = codeValue.GetIntValue();
                codeValue = reader.GetVersion();
            }
            return codeValue;
        }
    }
}
