/*
 * Builds a resolver that registers one ColorPresetEntry at construction, using a fill style made
 * from the context, and resolves entries by index.
 */
namespace ZenbeMex
{
    internal sealed class ChainedResolver : BaseSerializer
    {
        internal ChainedResolver(ChartContext4 context)
            : base(context)
        {
            enmn(new ColorPresetEntry(ThemeStyleTable.CreateFillStyle(context.doof()), null, null));
        }

        internal override IParagraphLayout ResolveEntry(int s)
        {
            return enmn(s, enmv().dxwg().coue());
        }
    }
}
