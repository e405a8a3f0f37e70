/// <summary>
/// An array node of the math object model. Each property is stored through GetAttribute and
/// SetAttribute under its own numeric key and read back with a cast. Each setter passes as its
/// third argument whether the value differs from its default: Center for the border, false for the
/// flags, and 0 for column alignment and spacing.
/// </summary>
internal sealed class MathArray : MathNode {
    public MathArray() {
    }

    internal override ZenbeMex.Math.MathObjectType GetObjectType() {
        return ZenbeMex.Math.MathObjectType.Array;
    }

    internal MathSymbolSpec GetArrayBorder() {
        return (MathSymbolSpec) GetAttribute(15230);
    }

    internal void SetArrayBorder(MathSymbolSpec value) {
        SetAttribute(15230, value, value != MathSymbolSpec.Center);
    }

    internal bool GetHideBorder() {
        return (bool) GetAttribute(15240);
    }

    internal void SetHideBorder(bool value) {
        SetAttribute(15240, value, value);
    }

    internal bool GetCenterContent() {
        return (bool) GetAttribute(15250);
    }

    internal void SetCenterContent(bool value) {
        SetAttribute(15250, value, value);
    }

    internal MathSpacingKind GetColumnAlignment() {
        return (MathSpacingKind) GetAttribute(15270);
    }

    internal void SetColumnAlignment(MathSpacingKind value) {
        SetAttribute(15270, value, value != 0);
    }

    internal int GetSpacing() {
        return (int) GetAttribute(15260);
    }

    internal void SetSpacing(int value) {
        SetAttribute(15260, value, value != 0);
    }
}
