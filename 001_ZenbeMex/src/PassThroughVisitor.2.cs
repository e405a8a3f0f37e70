/*
 * A stateless shared visitor whose abio override reads an int through stack.bacu().edrb() and
 * hands it to stack.bacm.
 */
using ZenbeMex;
using ZenbeMex.XAttr;
using ZenbeMex.Html.Css;

internal sealed class PassThroughVisitor : NodeVisitorBase
{
    public PassThroughVisitor() { }

    public static readonly PassThroughVisitor Instance = new PassThroughVisitor();

    public override void abio(EvalStack stack)
    {
        int value = stack.bacu().edrb();
        stack.bacm(value);
    }
}
