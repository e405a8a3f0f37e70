using System.Collections.Generic;
using System.Text;

namespace ZenbeMex
{
    internal static class LinkCollector
    {
        internal static void Collect(byte[] data, List<string> result, Encoding encoding)
        {
            // Seeded from result, so entries already present are never added again.
            Kg<string> seen = new Kg<string>(result);
            LinkCollector.CollectFromElement(TCm.b(encoding.GetString(data)).g(), result, seen);
        }

        private static void CollectFromElement(VCm element, List<string> result, Kg<string> seen)
        {
            // Only direct children of a matching parent are inspected; those children are not
            // searched further.
            bool isTargetParent = element.l() == YFP.O(-745916292);
            foreach (ICm node in element.S())
            {
                VCm child = node as VCm;
                if (child != null)
                {
                    if (isTargetParent)
                    {
                        mCm typeAttribute = child.R()[YFP.O(-745893540)];
                        mCm valueAttribute = child.R()[YFP.O(-745830193)];
                        if (typeAttribute != null && valueAttribute != null && string.Equals(typeAttribute.n(), YFP.O(-746351033), System.StringComparison.OrdinalIgnoreCase))
                        {
                            string text = valueAttribute.n();
                            // Lowercased before the duplicate check, so references differing only
                            // by case count once.
                            text = IN.g(text.ToLowerInvariant());
                            if (seen.OgiFd(text))
                            {
                                result.Add(text);
                            }
                        }
                    }
                    else
                    {
                        // Elements under a non-matching parent are searched recursively at any
                        // depth.
                        LinkCollector.CollectFromElement(child, result, seen);
                    }
                }
            }
        }
    }
}
