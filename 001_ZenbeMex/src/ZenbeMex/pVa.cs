/*
 * Node wrapper that flags superscript runs. The constructor and the bVa1RIu override both use the
 * same test on hP properties, and the two other overrides supply fixed strings.
 */
namespace ZenbeMex
{
    internal sealed class pVa : bVa
    {
        internal pVa(E7a node, hP parentProperties) : base(node)
        {
            this.c = pVa.IsSuperscript(parentProperties);
        }

        protected override bool bVa1RIu(hP p)
        {
            return pVa.IsSuperscript(p);
        }

        private static bool IsSuperscript(hP flags)
        {
            if (flags == null)
                return false;

            // Null properties, or no value under key 210, count as not superscript.
            object baselineAlignment = flags.hP1RIa(210);
            return baselineAlignment != null && (lbb) baselineAlignment == lbb.Superscript;
        }
        
        protected override string bVa1RIr()
        {
            return iEb.i(-612420994);
        }
        
        protected override string bVa1RIs()
        {
            return iEb.i(-612421014);
        }
    }
}
