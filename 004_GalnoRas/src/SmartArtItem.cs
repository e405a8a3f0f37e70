using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Aspose.Slides.SmartArt;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;

/// <summary>
/// Provides functionality to work with smart art shape.
/// </summary>
internal sealed class SmartArtItem : ItemCollectionBase
{
    private readonly ISmartArt smartArt;
    private List<ShapeBaseAlt> items;

    /// <summary>
    /// Initializes a new instance of the <see cref="SmartArtItem"/> class.
    /// </summary>
    /// <param name="smartArt">Smart art shape.</param>
    internal SmartArtItem(ISmartArt smartArt)
    {
        // The style and change list are set first. smartArt is assigned before CollectNodeChanges,
        // which reads smartArt.Nodes through GetItems.
        this.WriteStyleTarget((ChartTitleStyle)new ComparisonShapeStyle(smartArt));
        // The two WriteChildren overloads differ only by list element type. This one sets the
        // style change list.
        this.WriteChildren(new List<StyleChangeInfo>());
        this.smartArt = smartArt;
        // Starts with an empty result list so AttachChild can add to it.
        this.WriteChildren(new List<ComparisonNode3>());
        // The bounds are captured once here. Later width, height or position setters change the
        // shape but not these bounds.
        this.WriteBounds(new RectangleF(smartArt.X, smartArt.Y,
            smartArt.Width, smartArt.Height));
        // Must stay last, because it needs smartArt to be set.
        this.CollectNodeChanges();
    }

    #region Services
    /// <summary>
    /// Stores changes
    /// </summary>
    private List<StyleChangeInfo> changeInfo;
    /// <summary>
    /// Type of change
    /// </summary>
    private ChangeType changeType;
    /// <summary>
    /// List of comparison shapes contained in result smart art.
    /// </summary>
    private List<ComparisonNode3> resultShapes;
    /// <summary>
    /// Shape style.
    /// </summary>
    private ChartTitleStyle style;
    /// <summary>
    /// Shape bounding box.
    /// </summary>
    private RectangleF bounds;

    /// <summary>
    /// Gets information's about style changes
    /// </summary>
    internal sealed override List<StyleChangeInfo> __nede6a1b3054d31f030bd692f()
    {
        // Returns the stored list itself, so changes made by callers affect this item.
        return this.changeInfo;
    }
    /// <summary>
    /// Sets information's about style changes
    /// </summary>
    internal sealed override void WriteChildren(List<StyleChangeInfo> value)
    {
        this.changeInfo = value;
    }
    /// <summary>Gets comparison shape type.</summary>
    public override string GetDisplayText()
    {
        return "Smart";
    }
    /// <summary>
    /// Gets the change type.
    /// </summary>
    internal override ChangeType ReadChangeType()
    {
        return this.changeType;
    }
    /// <summary>
    /// Sets the change type.
    /// </summary>
    internal override void WriteChangeType(ChangeType value)
    {
        this.changeType = value;
    }
    /// <summary>
    /// Gets the list of comparison shapes contained in smart art.
    /// </summary>
    internal override List<ShapeBaseAlt> GetItems()
    {
        // Built once from smartArt.Nodes on first use and cached. Nodes added to the shape later
        // are not picked up.
        if (this.items == null)
        {
            this.items = new List<ShapeBaseAlt>();
            foreach (ISmartArtNode node in this.smartArt.Nodes)
                this.items.Add((ShapeBaseAlt)new jda(node));
        }

        return this.items;
    }
    /// <summary>
    /// Gets the list of comparison shapes that belongs to resulting smart art.
    /// </summary>
    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return this.resultShapes;
    }
    /// <summary>
    /// Sets the list of comparison shapes that belongs to resulting smart art.
    /// </summary>
    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        this.resultShapes = value;
    }
    /// <summary>
    /// Adds result comparison shape to internal list.
    /// </summary>
    /// <param name="item">Item to add.</param>
    internal override void AttachChild(ComparisonNode3 item)
    {
        // Relies on the result list being non-null. The constructor sets an empty one, and
        // WriteChildren(null) would make this throw.
        this.ReadChildren().Add(item);
    }
    /// <summary>
    /// Loads the result shapes.
    /// </summary>
    internal void CollectNodeChanges()
    {
        // Each item must also be a ComparisonNode3, or the cast throws InvalidCastException.
        foreach (ShapeBaseAlt smartArtNodeComparisonShape in this.GetItems())
            childNodes.Add((ComparisonNode3)smartArtNodeComparisonShape);
    }

    /// <returns>smart art shape</returns>
    internal override object ReadSource()
    {
        return this.smartArt;
    }
    /// <returns>The extracted text</returns>
    internal override string GetKey()
    {
        // Node keys are joined with a trailing space after each. For example, "A" and "B" give "A
        // B ". With no nodes the key is empty.
        StringBuilder builder = new StringBuilder();
        foreach (ShapeBaseAlt shape in this.GetItems())
        {
            builder.Append(shape.GetKey());
            builder.Append(' ');
        }
        return builder.ToString();
    }
    /// <summary>
    /// Gets the width of shape.
    /// </summary>
    /// <returns>The width.</returns>
    internal override float __n901bde36fded2d46ca219a52()
    {
        return this.smartArt.Width;
    }
    /// <summary>
    /// Sets the width of shape.
    /// </summary>
    internal override void __n901bde36fded2d46ca219a52(float value)
    {
        // Writes through to the slide shape itself.
        this.smartArt.Width = value;
    }
    /// <summary>
    /// Gets the height of shape.
    /// </summary>
    /// <returns>The height.</returns>
    internal override float __n5d2f8cd6c66dfec7f342dfe8()
    {
        return this.smartArt.Height;
    }
    /// <summary>
    /// Sets the height of shape.
    /// </summary>
    internal override void __n5d2f8cd6c66dfec7f342dfe8(float value)
    {
        // Writes through to the slide shape itself.
        this.smartArt.Height = value;
    }
    /// <summary>
    /// Gets X position of shape.
    /// </summary>
    /// <returns>The X position.</returns>
    internal override float __na9f4a296cfccb4b8a9abfdde()
    {
        return this.smartArt.X;
    }
    /// <summary>
    /// Sets X position of shape.
    /// </summary>
    internal override void __na9f4a296cfccb4b8a9abfdde(float value)
    {
        // Writes through to the slide shape itself.
        this.smartArt.X = value;
    }
    /// <summary>
    /// Gets Y position of shape.
    /// </summary>
    /// <returns>The Y position.</returns>
    internal override float Bottom()
    {
        return this.smartArt.Y;
    }
    /// <summary>
    /// Sets Y position of shape.
    /// </summary>
    internal override void SetBottom(float value)
    {
        // Writes through to the slide shape's Y coordinate.
        this.smartArt.Y = value;
    }
    /// <summary>
    /// Gets a shape style object.
    /// </summary>
    internal sealed override ChartTitleStyle ReadStyleTarget()
    {
        return this.style;
    }
    /// <summary>
    /// Sets a shape style object.
    /// </summary>
    internal sealed override void WriteStyleTarget(ChartTitleStyle value)
    {
        this.style = value;
    }
    /// <summary>
    /// Gets shape bounding box.
    /// </summary>
    internal override RectangleF ReadBounds()
    {
        return this.bounds;
    }
    /// <summary>
    /// Sets shape bounding box.
    /// </summary>
    internal override void WriteBounds(RectangleF value)
    {
        this.bounds = value;
    }
    #endregion
}
