internal sealed partial class ClonableDrawable : WhipDrawableBase
{
    internal override IDwfDrawableVisitor CreateNode()
    {
        return new DefaultNode();
    }

    internal override global::ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CloneDrawable()
    {
        // Builds the copy from this drawable's source, then lets FillClone finish it before it is
        // returned.
        var clone = new ClonableDrawable(GetDrawableSource());
        FillClone(clone);
        return clone;
    }
}
