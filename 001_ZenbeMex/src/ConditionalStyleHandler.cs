/// <summary>
/// Dcb1RId looks up the conditional style for the context and stops on null. Otherwise it passes
/// this.b to w on T() when N() holds and on U() when O() holds.
/// </summary>
internal sealed class ConditionalStyleHandler : Dcb
{
    public ConditionalStyleHandler()
    {
    }
    protected override void Dcb1RId(xcb context)
    {
        ZenbeMex.ConditionalStyle conditionalStyle = apx.wa(context);
        if (conditionalStyle == null)
        {
            return;
        }
        if (conditionalStyle.N())
        {
            conditionalStyle.T().w(this.b);
        }
        if (conditionalStyle.O())
        {
            conditionalStyle.U().w(this.b);
        }
    }
}
