/*
 * Attribute-backed node for a matrix math object. It reports Matrix as its object type, recognises
 * OfficeMath nodes whose element is a MatrixRow, and stores layout properties under numbered
 * attribute keys. Each setter passes SetAttribute a flag that is false for Center, zero, None or
 * false. Row properties live in a separate collection that CloneRow copies, and Enabled is a plain
 * field outside the attributes.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class MatrixRowNode : NodeFilter
{
    private bool enabled;

    private IMathCollection rowProperties = new IMathCollection();

    public MatrixRowNode()
    {
    }

    /// <summary>
    /// Checks the node type before casting, so a node that is not a math node returns false instead
    /// of throwing.
    /// </summary>
    internal override bool IsMatrixRowNode(Node d)
    {
        return d.NodeType == NodeType.OfficeMath && ((OfficeMath)d).GetMathElement().ObjectType() == MathObjectType.MatrixRow;
    }

    /// <summary>
    /// The copy gets its own collection from Clone instead of the original reference; everything
    /// else comes from the base clone.
    /// </summary>
    internal override BorderStyleTarget CloneRow()
    {
        MatrixRowNode d = (MatrixRowNode)base.CloneRow();
        d.rowProperties = (IMathCollection)rowProperties.Clone();
        return d;
    }

    internal override MathObjectType ObjectType()
    {
        return MathObjectType.Matrix;
    }

    internal TextAlignment Justification()
    {
        // The getter casts the stored value, so this attribute must hold a TextAlignment.
        return (TextAlignment)GetAttribute(15230);
    }

    internal void Justification(TextAlignment d)
    {
        SetAttribute(15230, d, d != TextAlignment.Center);
    }

    internal int Indent()
    {
        return (int)GetAttribute(15500);
    }

    internal void Indent(int d)
    {
        SetAttribute(15500, d, d != 0);
    }

    internal GroupSize Alignment()
    {
        return (GroupSize)GetAttribute(15490);
    }

    internal void Alignment(GroupSize d)
    {
        SetAttribute(15490, d, d != GroupSize.None);
    }

    internal int Width()
    {
        return (int)GetAttribute(15480);
    }

    internal void Width(int d)
    {
        // Widths above 31680 are clamped, so Width(40000) stores 31680, while negative values pass
        // unchanged.
        if (d > 31680)
        {
            d = 31680;
        }
        SetAttribute(15480, d, d != 0);
    }

    internal bool FitToWidth()
    {
        return (bool)GetAttribute(15470);
    }

    internal void FitToWidth(bool d)
    {
        // The value doubles as the flag, so false is stored with a false flag.
        SetAttribute(15470, d, d);
    }

    internal GroupSize Display()
    {
        return (GroupSize)GetAttribute(15270);
    }

    internal void Display(GroupSize d)
    {
        SetAttribute(15270, d, d != GroupSize.None);
    }

    internal int Depth()
    {
        return (int)GetAttribute(15260);
    }

    internal void Depth(int d)
    {
        SetAttribute(15260, d, d != 0);
    }

    internal IMathCollection RowProperties()
    {
        return rowProperties;
    }

    internal bool Enabled()
    {
        return enabled;
    }

    internal void Enabled(bool d)
    {
        enabled = d;
    }
}
