/*
 * Base visitor for rendering output whose members all do nothing by default, so a subclass
 * overrides only the callbacks it needs. Begin/End pairs cover pages, canvases, paths and figures,
 * and Enter/Leave covers groups. Draw and Visit members handle single items such as glyphs,
 * segments, bookmarks and form fields. Nothing in this class tracks or enforces the order in which
 * callers invoke them.
 */
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
internal class RenderVisitor
{
    public RenderVisitor()
    {
    }

    /// <summary>
    /// Every member is virtual with an empty body, so an override loses nothing by not calling the
    /// base method.
    /// </summary>
    [PortingFlagAttribute(true)]
    public virtual void BeginPage(Aspose.Rendering.GarmenixPage page)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void EndPage(Aspose.Rendering.GarmenixPage page)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void BeginPath(Aspose.Rendering.GarmenixPath path)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void EndPath(Aspose.Rendering.GarmenixPath path)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void BeginFigure(Aspose.Rendering.GarmenixPathFigure figure)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void EndFigure(Aspose.Rendering.GarmenixPathFigure figure)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment segment)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void DrawItem(BezierNode node)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void DrawShape(RasterImageNode image)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitBookmark(Aspose.Rendering.GarmenixBookmark bookmark)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitOutlineItem(Aspose.Rendering.GarmenixOutlineItem item)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitTextField(Aspose.Rendering.GarmenixTextField field)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitCheckBox(Aspose.Rendering.GarmenixCheckBox checkBox)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitComboBox(Aspose.Rendering.GarmenixComboBox comboBox)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitRadioButton(Aspose.Rendering.GarmenixRadioButton radioButton)
    {
    }

    [PortingFlagAttribute(true)]
    public virtual void VisitButton(Aspose.Rendering.GarmenixButton button)
    {
    }

    /// <summary>
    /// This is the only member that returns a result. The base returns true for every group, and an
    /// override may return false for some groups; what false triggers is decided by the caller.
    /// </summary>
    [PortingFlagAttribute(true)]
    public virtual bool EnterGroup(Aspose.Rendering.GarmenixGroup group)
    {
        return true;
    }

    [PortingFlagAttribute(true)]
    public virtual void LeaveGroup(Aspose.Rendering.GarmenixGroup group)
    {
    }
}
