/*
 * Lays out the children of a page configuration one after another inside the page's area. Allocate
 * records the map's maximum size as the page bounds and has the base class allocate each child
 * within the remaining space. It merges each result into the accumulated map and, when a rectangle
 * can be found for the child, moves the remaining space past it. A missing or empty child list
 * returns the map unchanged.
 */
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using System.Drawing;
using Rect = System.Drawing.Rectangle;

internal sealed class PageElementDesigner : ParentElementDesigner
{
    /// <summary>
    /// Set only when Allocate finds children; otherwise GetBounds returns a default, empty
    /// rectangle.
    /// </summary>
    private Rect bounds;
    private readonly PageConfig pageConfig;
    private readonly Graphics graphics;
    private readonly Aspose.OMR.Generation.TemplateCreator templateCreator;
    private readonly Aspose.OMR.Generation.DefaultSetter defaultSetter;
    private readonly ImageDrawer imageDrawer;
    private ContainerElementDesigner containerDesigner;

    public PageElementDesigner(
      BaseMovementVector movementVector,
      PageConfig baseConfig,
      Graphics graphics,
      Aspose.OMR.Generation.TemplateCreator templateCreator,
      Aspose.OMR.Generation.DefaultSetter defaultSetter,
      DesignDirector designDirector,
      ImageDrawer imageDrawer,
      OverflowAction overflowAction)
      : base(movementVector, designDirector, overflowAction)
    {
        this.pageConfig = baseConfig;
        this.graphics = graphics;
        this.templateCreator = templateCreator;
        this.defaultSetter = defaultSetter;
        this.imageDrawer = imageDrawer;
    }

    internal Rect GetBounds() => this.bounds;

    private void SetBounds(Rect value) => this.bounds = value;

    private PageConfig GetPageConfig() => this.pageConfig;

    private Graphics GetGraphics() => this.graphics;

    private Aspose.OMR.Generation.TemplateCreator GetTemplateCreator() => this.templateCreator;

    private Aspose.OMR.Generation.DefaultSetter GetDefaultSetter() => this.defaultSetter;

    private ImageDrawer GetImageDrawer() => this.imageDrawer;

    private ContainerElementDesigner GetContainerDesigner() => this.containerDesigner;

    private void SetContainerDesigner(ContainerElementDesigner value) => this.containerDesigner = value;

    internal override CoordinateMap Allocate(CoordinateMap map)
    {
        this.Current = map;
        if (this.GetPageConfig().Children == null || this.GetPageConfig().Children.Count == 0)
            return this.Current;
        Rect maxSize = this.Current.GetMaxSize();
        // Bounds keep the full area, while maxSize is narrowed as children are placed.
        this.SetBounds(maxSize);
        foreach (BaseConfig child in this.GetPageConfig().Children)
        {
            // maxSize is passed by reference, so both the child allocation and the cursor move can
            // narrow the space the next child sees.
            CoordinateMap currentPiece = this.AllocateChildElement(child, ref maxSize);
            this.Current += currentPiece;
            Rect pieceRect;
            // When no rectangle is found for a child, the cursor does not move and the next child
            // starts from the same remaining space.
            if (this.TryGetChildRectangle(currentPiece, maxSize, out pieceRect))
                this.MoveCursorAfterChild(ref maxSize, pieceRect);
        }
        return this.Current;
    }
}
