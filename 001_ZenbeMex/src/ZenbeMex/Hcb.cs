/*
 * Overrides the Dcb node hook: for each node, the ConditionalStyle from apx.wa that passes M()
 * gets R().w and R().M applied with this instance's b.
 */
namespace ZenbeMex
{
    sealed class Hcb : Dcb
    {
        protected override void Dcb1RId(xcb node)
        {
            ConditionalStyle conditionalStyle = apx.wa(node);
            // A null lookup result skips the node without calling R().
            if (conditionalStyle != null && conditionalStyle.M())
            {
                conditionalStyle.R().w(this.b);
                conditionalStyle.R().M(this.b);
            }
        }
    }
}
