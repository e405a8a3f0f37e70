/*
 * Combines two field conditions into one that holds only when both hold; the right condition is
 * tested only after the left one matches, and ToString joins both descriptions around a fixed
 * separator.
 */
using ZenbeMex.Drawing;
internal sealed class AndMatcher : FieldCondition
{
    private readonly FieldCondition left;

    private readonly FieldCondition right;

    internal AndMatcher(FieldCondition left, FieldCondition right)
    {
        this.left = left;
        this.right = right;
    }

    internal override bool Matches(StyleSet3 styles)
    {
        if (left.Matches(styles))
        {
            return right.Matches(styles);
        }
        return false;
    }

    public override string ToString()
    {
        return left.auaz() + StringTable.cgza(1247676944) + right.auaz();
    }
}
