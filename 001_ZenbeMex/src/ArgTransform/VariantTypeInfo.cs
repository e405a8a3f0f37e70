/*
 * Maps short type codes to a category number, a display name and a description string, and reports
 * whether a code is recognised. IsKnown accepts 0–11, 26–28 and 64–65, the same codes that have
 * explicit cases in GetName. Codes 0 and 26–28 have names but fall to category -1 in GetCategory.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

namespace ArgTransform
{
    internal sealed class VariantTypeInfo
    {
        /// <summary>
        /// For example, code 3 maps to 64, code 64 maps to 67, and any code not listed, including
        /// negatives, maps to -1.
        /// </summary>
        internal static short GetCategory(short typeCode)
        {
            return typeCode switch
            {
                1 or 
                4 or 
                5 or 
                6 or 
                9 or 
                10 or 
                11 => 1, 
                2 => 2, 
                3 or 
                7 or 
                8 => 64, 
                64 => 67, 
                65 => 68, 
                _ => -1, 
            };
        }

        internal static string GetName(short typeCode)
        {
            return typeCode switch
            {
                0 => YFP.O(-744893868), 
                1 => YFP.O(-744893884), 
                2 => YFP.O(-744893874), 
                3 => YFP.O(-744821555), 
                4 => YFP.O(-744893904), 
                5 => YFP.O(-744893910), 
                6 => YFP.O(-744893940), 
                7 => YFP.O(-744893466), 
                8 => YFP.O(-744893484), 
                9 => YFP.O(-744893480), 
                10 => YFP.O(-744893519), 
                11 => YFP.O(-744893526), 
                26 => YFP.O(-744893565), 
                27 => YFP.O(-744893589), 
                28 => YFP.O(-744893645), 
                64 => YFP.O(-744893669), 
                65 => YFP.O(-744894221), 
                _ => YFP.O(-746290182), 
            };
        }

        internal static string GetDescription(short typeCode)
        {
            // The result is the name, a fixed text, the numeric code and another fixed text.
            // Unknown codes still get the default name.
            return GetName(typeCode) + YFP.O(-745831281) + typeCode + YFP.O(-745831305);
        }

        internal static bool IsKnown(short typeCode)
        {
            // The unsigned casts turn each range test into one comparison. A negative code becomes
            // a huge value and fails, and code 25 gives -1, which becomes 4294967295 and fails the
            // test of at most 2.
            if ((uint)typeCode <= 11u || (uint)(typeCode - 26) <= 2u || (uint)(typeCode - 64) <= 1u)
            {
                return true;
            }
            return false;
        }
    }
}
