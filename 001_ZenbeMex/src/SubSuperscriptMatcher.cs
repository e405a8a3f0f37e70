/// <summary>
/// Matches whatever the base matcher accepts, plus office-math nodes whose math object is a
/// subscript or superscript part, and reports its own kind as SubSuperscript. The flag is read from
/// and written to a numbered attribute key.
/// </summary>
internal sealed class SubSuperscriptMatcher : MathNode {
    public SubSuperscriptMatcher() {
    }
    internal override bool IsMatch(ZenbeMex.Node node) {
        if (base.IsMatch(node)) {
            return true;
        }
        if (node.NodeType == ZenbeMex.NodeType.OfficeMath) {
            ZenbeMex.Math.MathObjectType tag = ((ZenbeMex.Math.OfficeMath)node).GetMathNode().MathObjectKind();
            return tag == ZenbeMex.Math.MathObjectType.SubscriptPart || tag == ZenbeMex.Math.MathObjectType.SuperscriptPart;
        }
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.Math.MathObjectType MathObjectKind() {
        return ZenbeMex.Math.MathObjectType.SubSuperscript;
    }
    internal bool GetFlag() {
        return (bool)GetValueOrDefault(15550);
    }
    internal void SetFlag(bool value) {
        SetOrRemove(15550, value, value);
    }
}
