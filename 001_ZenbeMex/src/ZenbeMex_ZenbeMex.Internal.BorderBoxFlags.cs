/*
 * Reads and writes the on/off state of the border box's edges, inner lines and diagonals. Each
 * flag is stored under its own numeric key through the inherited bvuh and bvuf members. The
 * getters cast the stored value to bool.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Saving;
using ZenbeMex.Validation;

internal sealed class BorderBoxFlags : MathNode
{
    public BorderBoxFlags()
    {
    }
    internal override MathObjectType ObjectType()
    {
        return MathObjectType.BorderBox;
    }
    /// <summary>
    /// This sets only the top, right, bottom and left borders. The inside horizontal, inside
    /// vertical and both diagonal flags keep their current values.
    /// </summary>
    internal void SetAllBorders(bool d)
    {
        SetTopBorder(d);
        SetRightBorder(d);
        SetBottomBorder(d);
        SetLeftBorder(d);
    }
    /// <summary>
    /// Each getter/setter pair shares one key. The value goes to bvuf twice. The diagonal keys run
    /// in the opposite order to their declarations.
    /// </summary>
    internal bool GetLeftBorder() { return (bool)this.bvuh(15050); }
    internal void SetLeftBorder(bool d) { this.bvuf(15050, d, d); }
    internal bool GetTopBorder() { return (bool)this.bvuh(15060); }
    internal void SetTopBorder(bool d) { this.bvuf(15060, d, d); }
    internal bool GetRightBorder() { return (bool)this.bvuh(15070); }
    internal void SetRightBorder(bool d) { this.bvuf(15070, d, d); }
    internal bool GetBottomBorder() { return (bool)this.bvuh(15080); }
    internal void SetBottomBorder(bool d) { this.bvuf(15080, d, d); }
    internal bool GetInsideHorizontal() { return (bool)this.bvuh(15090); }
    internal void SetInsideHorizontal(bool d) { this.bvuf(15090, d, d); }
    internal bool GetInsideVertical() { return (bool)this.bvuh(15100); }
    internal void SetInsideVertical(bool d) { this.bvuf(15100, d, d); }
    internal bool GetDiagonalDown() { return (bool)this.bvuh(15120); }
    internal void SetDiagonalDown(bool d) { this.bvuf(15120, d, d); }
    internal bool GetDiagonalUp() { return (bool)this.bvuh(15110); }
    internal void SetDiagonalUp(bool d) { this.bvuf(15110, d, d); }
}
