/*
 * Shape restricted to three ShapeType2 values. It carries optional RenderState5 layout info, from
 * which its text box options are read, and the rotation, wrap and form-field checks all go through
 * those options.
 */
using System;
using ZenbeMex.Drawing;

internal sealed class TextFrameShape : EscherShapeBase
{
    private readonly ShapeType2 shapeType;
    private RenderState5 layoutInfo;

    internal TextFrameShape(ShapeType2 shapeType)
    {
        // Any other type throws ArgumentException, so shapeType stays one of the three for the
        // object's life.
        switch (shapeType)
        {
            case ShapeType2.afbh:
            case ShapeType2.bvpx:
            case ShapeType2.bvpy:
                this.shapeType = shapeType;
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076789508));
        }
    }

    internal override CloneableNode3 CloneSettings(bool isCloneChildren, INodeReplacer replacer)
    {
        TextFrameShape clone = (TextFrameShape)base.CloneSettings(isCloneChildren, replacer);

        // Layout info is cloned rather than shared, so later changes to a copy's layout do not
        // reach the original; null stays null.
        if (layoutInfo != null)
        {
            clone.layoutInfo = layoutInfo.Clone();
        }

        return clone;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ShapeType2 GetShapeType()
    {
        return shapeType;
    }

    internal override bool IsGroup()
    {
        return StringHelper.IsValid(Run().bvsj()) || dqgz().fepw();
    }

    internal RenderState5 GetLayoutInfo()
    {
        return layoutInfo;
    }

    internal void SetLayoutInfo(RenderState5 value)
    {
        layoutInfo = value;
    }

    internal ShapeProperties GetTextBoxOptions()
    {
        // Without layout info, each call returns a new default ShapeProperties, so changes made to
        // it are not kept.
        if (GetLayoutInfo() == null)
        {
            return new ShapeProperties();
        }

        return GetLayoutInfo().GetOrCreateBorders().egce();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsRotatedText()
    {
        // Returns true at once when dqgz().fepw() is false. Otherwise the value from
        // fkgs.csmh().eteo(), passed through efpj, is checked with efpg against 45, 90 and 270.
        // Only those matches return IsHorizontal of the text box options; every other value
        // returns true.
        switch (dqgz().fepw())
        {
            case true:
                break;
            default:
                return true;
        }

        double value = fkgs.csmh().eteo();
        value = MathUtil.efpj(value);

        if (MathUtil.efpg(value, 45.0) || MathUtil.efpg(value, 90.0) || MathUtil.efpg(value, 270.0))
        {
            return GetTextBoxOptions().IsHorizontal();
        }

        return true;
    }

    internal bool IsWrapNone()
    {
        return GetTextBoxOptions().WrapMode() == TextBoxWrapMode.None;
    }

    internal bool HasFormField()
    {
        return GetTextBoxOptions().Borders() is AutoFitMarker;
    }
}
