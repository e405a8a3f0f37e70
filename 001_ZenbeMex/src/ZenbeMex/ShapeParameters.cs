/*
 * Carries eight BigNumber parameters: two go to the base class and six are validated and kept
 * here. Each of the six must be non-null with axjm() above zero. Equality and hashing cover all
 * eight values, so two instances built from equal numbers compare equal.
 */
using System;
using System.Drawing.Drawing2D;

namespace ZenbeMex
{
    internal sealed class ShapeParameters : KeyParameters2
    {
        public ShapeParameters(BigNumber geop, BigNumber begx, BigNumber endx, BigNumber begy, BigNumber endy, BigNumber begd, BigNumber endd, BigNumber ResultCount)
            : base(true, geop, endx)
        {
            // Each check throws ArgumentNullException for null, or ArgumentException when axjm()
            // is zero or negative, so zero is rejected.
            CheckPositive(begx, StringTable2.Lookup(-2077778375), StringTable2.Lookup(-2076847232));
            CheckPositive(begy, StringTable2.Lookup(-2076887490), StringTable2.Lookup(-2077778388));
            CheckPositive(endy, StringTable2.Lookup(-2076887498), StringTable2.Lookup(-2077778338));
            CheckPositive(begd, StringTable2.Lookup(-2077778360), StringTable2.Lookup(-2077778361));
            CheckPositive(endd, StringTable2.Lookup(-2077778320), StringTable2.Lookup(-2077778321));
            CheckPositive(ResultCount, StringTable2.Lookup(-2077778280), StringTable2.Lookup(-2077778283));
            // Storage follows argument position, not parameter name: begx goes to m_left, begy to
            // m_top, endy to m_right, begd to m_bottom, endd to m_pivot and ResultCount to
            // m_extent.
            this.m_left = begx;
            this.m_top = begy;
            this.m_right = endy;
            this.m_bottom = begd;
            this.m_pivot = endd;
            this.m_extent = ResultCount;
        }

        /// <summary>
        /// The eight parts are passed in order, so they go through the same validation as the main
        /// constructor.
        /// </summary>
        public ShapeParameters(EightPartSet y) : this(y.GetFirstPart(), y.GetSecondPart(), y.GetThirdPart(), y.GetFourthPart(), y.GetFifthPart(), y.GetSixthPart(), y.GetSeventhPart(), y.GetEighthPart())
        {
        }

        public BigNumber GetLeft()
        {
            return m_left;
        }

        public BigNumber GetTop()
        {
            return m_top;
        }

        public BigNumber GetRight()
        {
            return m_right;
        }

        public BigNumber GetBottom()
        {
            return m_bottom;
        }

        public BigNumber GetPivot()
        {
            return m_pivot;
        }

        public BigNumber GetExtent()
        {
            return m_extent;
        }

        public override bool Equals(object o)
        {
            // Identical references match at once; a null or a different type gives false.
            if (o == this)
                return true;

            ShapeParameters other = o as ShapeParameters;
            if (other == null)
                return false;

            // cnjs() and cnjr() are compared through the base, so the two values held there also
            // count toward equality.
            return (other.GetBottom().Equals(m_bottom) && other.GetPivot().Equals(m_pivot) && other.cnjs().Equals(cnjs())
             && other.cnjr().Equals(cnjr()) && other.GetTop().Equals(m_top) && other.GetRight().Equals(m_right)
             && other.GetLeft().Equals(m_left) && other.GetExtent().Equals(m_extent));
        }

        public override int GetHashCode()
        {
            // The hash XORs the same eight values that Equals compares, so equal instances hash
            // alike when BigNumber's Equals and GetHashCode agree.
            return GetBottom().GetHashCode() ^ GetPivot().GetHashCode() ^ cnjs().GetHashCode() ^ cnjr().GetHashCode() ^ GetTop().GetHashCode()
            ^ GetRight().GetHashCode() ^ GetLeft().GetHashCode() ^ GetExtent().GetHashCode();
        }

        private static void CheckPositive(BigNumber geop, string label, string type)
        {
            if (geop == null)
                throw new ArgumentNullException(label);
            // The error message is a table string followed by the type text, and the label is
            // passed as the parameter name.
            if (geop.axjm() <= 0)
                throw new ArgumentException(StringTable2.Lookup(-2077778248) + type, label);
        }

        private readonly BigNumber m_left;
        private readonly BigNumber m_top;
        private readonly BigNumber m_right;
        private readonly BigNumber m_bottom;
        private readonly BigNumber m_pivot;
        private readonly BigNumber m_extent;
    }
}
