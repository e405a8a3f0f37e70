/*
 * Ellipse variant whose visitor is an EllipseBuilder built with false; cloning creates a fresh
 * DwfWhipOutlineEllipse and lets FillClone copy the inherited state.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class DwfWhipOutlineEllipse : DwfWhipEllipse
    {
        internal override IDwfDrawableVisitor CreateRecord() => 
            new EllipseBuilder(false);

        internal override DwfWhipDrawable CloneDrawable()
        {
            DwfWhipOutlineEllipse clone = new DwfWhipOutlineEllipse();
            FillClone(clone);
            return clone;
        }
    }
}
