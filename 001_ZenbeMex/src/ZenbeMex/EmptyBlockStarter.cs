/*
 * Inline parser that matches nothing: TryMatch returns false for every source and context, while
 * its prefix and suffix are fixed entries read from StringTable.
 */
using ZenbeMex;
namespace ZenbeMex
{
    internal sealed class EmptyBlockStarter : InlineParserBase
    {
        public EmptyBlockStarter()
        {
        }
        internal override bool TryMatch(ZenbeMex.AttributeSource source, ZenbeMex.LinkContext context)
        {
            return false;
        }
        internal override string GetPrefix()
        {
            return StringTable.GetString(1247620144);
        }
        protected override string GetSuffix()
        {
            return StringTable.GetString(1247620130);
        }
    }
}
