/*
 * Holds an optional color and pattern pair that compares by value, so equal pairs can serve as
 * keys. It also reports a kind by adding up the kinds of whichever parts are set.
 */
using System;

internal sealed class FillStyle4 : ChangeNotifier3
{
    private ChainedItem color;
    private ValueNode3 pattern;

    internal ChainedItem GetColor() => this.color;

    internal void SetColor(ChainedItem a) => this.color = a;

    internal ValueNode3 GetPattern() => this.pattern;

    internal void SetPattern(ValueNode3 a) => this.pattern = a;

    protected bool MatchesFill(FillStyle4 a) => object.Equals((object)this.color, (object)a.color) && object.Equals((object)this.pattern, (object)a.pattern);

    public override bool Equals(object a) => a != null && ((object)this == a || a.GetType() == this.GetType() && this.MatchesFill((FillStyle4)a));

    /// <summary>
    /// A null part hashes as 0, consistent with Equals treating two null parts as equal; 397 mixes
    /// the color hash before the pattern hash is XORed in.
    /// </summary>
    public override int GetHashCode() => (this.color == null ? 0 : this.color.GetHashCode()) * 397 ^ (this.pattern == null ? 0 : this.pattern.GetHashCode());

    /// <summary>
    /// A missing part adds nothing, so with neither part set the kind is 0.
    /// </summary>
    internal override int GetKind()
    {
        int num = 0;
        if (this.color != null)
            num += this.color.GetKind();
        if (this.pattern != null)
            num += this.pattern.GetKind();
        return num;
    }
}
