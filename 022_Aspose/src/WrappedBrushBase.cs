/*
 * Abstract BrushBase that adds a transform matrix and a wrap mode. The wrap mode is set through
 * SetWrapMode after the brush kind reaches BrushBase.
 */
using System.Drawing.Drawing2D;

internal abstract partial class WrappedBrushBase : BrushBase
{
    private TransformMatrix transform;
    private WrapMode wrapMode;

    protected WrappedBrushBase(BrushKind brushKind)
        : base(brushKind)
    {
    }

    protected WrappedBrushBase(WrapMode wrapMode, BrushKind brushKind)
        : this(brushKind)
    {
        SetWrapMode(wrapMode);
    }
}
