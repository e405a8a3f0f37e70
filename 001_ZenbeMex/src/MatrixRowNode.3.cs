/*
 * Math node for a matrix row: it reports MatrixRow as its type, is never top level, and carries a
 * header-row flag that the two IsHeaderRow overloads read and write.
 */
using ZenbeMex.Math;
internal sealed class MatrixRowNode : MathNode
{
    private bool isHeaderRow;

    internal override MathObjectType ObjectType()
    {
        return MathObjectType.MatrixRow;
    }

    internal override bool IsTopLevel()
    {
        return false;
    }

    internal bool IsHeaderRow()
    {
        return isHeaderRow;
    }

    internal void IsHeaderRow(bool value)
    {
        isHeaderRow = value;
    }
}
