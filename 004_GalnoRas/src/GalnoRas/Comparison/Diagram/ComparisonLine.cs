/*
 * Holds a line's color, weight, compound type, pattern and rounding, and defines value equality
 * over them: color, compound type and pattern must match exactly, while weight and rounding only
 * need to agree within ValueHelpers2.AreNearlyEqual's tolerance. The hash draws only on the
 * exactly compared fields, so two lines that Equals accepts produce the same hash.
 */
using System;

namespace GalnoRas.Comparison.Diagram
{
    internal class ComparisonLine : ComparisonLineBase, ComparisonStyle2
    {
        #region
        public string LineColor { get; set; }
        public double LineWeight { get; set; }
        public ShapeCompoundType CompoundType { get; set; }
        public int LinePattern { get; set; }
        public double Rounding { get; set; }
        #endregion

        public override bool Equals(object obj)
        {
            // Requires the same runtime type, so an instance of a derived class never equals a
            // ComparisonLine, even when every field matches.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var tmpLine = (ComparisonLine)obj;

            var result = new bool[] {
                string.Equals(LineColor, tmpLine.LineColor),
                ValueHelpers2.AreNearlyEqual(LineWeight, tmpLine.LineWeight),
                CompoundType.Equals(tmpLine.CompoundType),
                LinePattern.Equals(tmpLine.LinePattern),
                ValueHelpers2.AreNearlyEqual(Rounding, tmpLine.Rounding),
            };

            return BoolArrays.AllTrue(result);
        }

        public override int GetHashCode()
        {
            // 391 is 17 * 23, the usual seed for this multiply-by-23 combine. A null color
            // contributes 0. Weight and rounding are left out because Equals compares them within a
            // tolerance.
            var hash = 391 + (LineColor != null ? LineColor.GetHashCode() : 0);
            hash = (hash * 23) + CompoundType.GetHashCode();
            hash = (hash * 23) + LinePattern.GetHashCode();
            return hash;
        }
    }
}
