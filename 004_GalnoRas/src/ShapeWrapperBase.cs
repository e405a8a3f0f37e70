/*
 * Base wrapper for a slide shape described by an element node. It reads the shape type and
 * SmartArt settings from the node's values, picks the matching wrapper subclass from a kind
 * string, and either reuses an existing placeholder shape or creates a new one in the owning shape
 * collection. Geometry always comes from the cached format: Width from GetMarginTop, Height from
 * GetMarginLeft, Y from GetMarginRight, X from GetMarginBottom and Rotation from GetLineWeight.
 * This mapping is repeated in CloneShape, FindPlaceholderShape and CreateShape, so all three must
 * change together.
 */
using Aspose.Slides;
using Aspose.Slides.SmartArt;

internal abstract class ShapeWrapperBase : PlaceholderShapeBase
{
    private readonly SlideElementBase slideElement;

    /// <summary>
    /// Inside SmartArt the owning slide element is the replicator's parent; otherwise it is the
    /// container. The field stays null when neither is a SlideElementBase.
    /// </summary>
    protected ShapeWrapperBase(FillFormatContainer container, DocumentNode2 document)
        : base(container, document)
    {
        SetPrimaryShape(ShapeKind.PlaceholderKind.ResolveNode(GetElement()));
        SetSecondaryShape(ShapeKind.NameKind.ResolveNode(GetElement()));
        if (container is SmartArtReplicator replicator)
        {
            slideElement = replicator.GetParent() as SlideElementBase;
        }
        else
        {
            slideElement = container as SlideElementBase;
        }
        cachedContent = CollectLayoutStyles(this);
    }

    /// <summary>
    /// Returns -1 when the value is absent. TryParse sets result to 0 on failure, so an unparseable
    /// value gives (ShapeType)0.
    /// </summary>
    internal ShapeType GetShapeType()
    {
        int result = -1;
        IEquatableCssValue value = ShapeKind.FigureKind.ResolveNode(GetElement());
        if (value == null)
        {
            return (ShapeType)result;
        }
        int.TryParse(value.__n3986650ff5624796dec5124f(), out result);
        return (ShapeType)result;
    }

    /// <summary>
    /// The SmartArt getters default to a fixed enum member when the value is absent and give the
    /// enum's 0 value when the text does not parse.
    /// </summary>
    internal SmartArtLayoutType GetSmartArtLayout()
    {
        IEquatableCssValue value = icv.badt.ResolveNode(GetElement());
        if (value == null)
        {
            return SmartArtLayoutType.Custom;
        }
        int.TryParse(value.__n3986650ff5624796dec5124f(), out var result);
        return (SmartArtLayoutType)result;
    }

    internal SmartArtColorType GetSmartArtColor()
    {
        IEquatableCssValue value = icv.badu.ResolveNode(GetElement());
        if (value == null)
        {
            return SmartArtColorType.ColoredFillAccent1;
        }
        int.TryParse(value.__n3986650ff5624796dec5124f(), out var result);
        return (SmartArtColorType)result;
    }

    internal SmartArtQuickStyleType GetSmartArtQuickStyle()
    {
        IEquatableCssValue value = icv.bads.ResolveNode(GetElement());
        if (value == null)
        {
            return SmartArtQuickStyleType.SimpleFill;
        }
        int.TryParse(value.__n3986650ff5624796dec5124f(), out var result);
        return (SmartArtQuickStyleType)result;
    }

    /// <summary>
    /// Shapes inside a group go into the group's collection, which resolves recursively up through
    /// nested groups to the slide.
    /// </summary>
    internal virtual IShapeCollection GetShapes()
    {
        if (!(GetParent() is GroupShapeWrapper group))
        {
            return slideElement.GetShapeCollection();
        }
        return group.GetShapes();
    }

    /// <summary>
    /// A missing or unrecognised kind falls back to dpd, the same wrapper used for AutoShape.
    /// </summary>
    internal static IComponentBinder CreateShapeWrapper(FillFormatContainer container, ElementNode4 node)
    {
        ShapeKind4 kind = ShapeKind4.bjzh(node);
        if (kind == null)
        {
            return new dpd(container, node);
        }
        switch (kind.__n3986650ff5624796dec5124f())
        {
            case "SmartArt":
                return new SmartArtReplicator(container, node);
            case "SmartArtNode":
                return new SmartArtFrame(container, node);
            case "AutoShape":
                return new dpd(container, node);
            case "Connector":
                return new SlideComponentBinder(container, node);
            case "GroupShape":
                return new GroupShapeWrapper(container, node);
            case "PictureFrame":
                return new dwx(container, node);
            case "Table":
                return new TextBlockContainer(container, node);
            default:
                return new dpd(container, node);
        }
    }

    /// <summary>
    /// Returns null when there is no primary shape or the slide lacks a placeholder of that type.
    /// Otherwise the clone is added to the owning collection and then repositioned from the freshly
    /// loaded format.
    /// </summary>
    internal static IShape CloneShape(ShapeWrapperBase shape)
    {
        if (!shape.HasPrimaryShape())
        {
            return null;
        }
        IShape placeholder = shape.GetPlaceholder(shape.GetPlaceholderType());
        if (placeholder == null)
        {
            return null;
        }
        IShape clone = shape.GetShapes().AddClone(placeholder);
        ShapeFormatLoader format = shape.cachedContent.bonx.Load();
        clone.Width = format.GetMarginTop();
        clone.Height = format.GetMarginLeft();
        clone.Y = format.GetMarginRight();
        clone.X = format.GetMarginBottom();
        clone.Rotation = format.GetLineWeight();
        return clone;
    }

    /// <summary>
    /// Reuses the first shape of type T whose placeholder type matches, updating its geometry, name
    /// and shape type in place. Returns null if there is no primary shape, the format is null, or
    /// nothing matches.
    /// </summary>
    internal static T FindPlaceholderShape<T>(ShapeWrapperBase shape) where T : class, IGeometryShape
    {
        if (!shape.HasPrimaryShape())
        {
            return null;
        }
        ShapeFormatLoader format = shape.cachedContent.bonx.Load();
        if (format == null)
        {
            return null;
        }
        foreach (IShape item in shape.GetShapes())
        {
            if (!(item is T candidate))
            {
                continue;
            }
            if (candidate.Placeholder != null && candidate.Placeholder.Type == shape.GetPlaceholderType())
            {
                candidate.Width = format.GetMarginTop();
                candidate.Height = format.GetMarginLeft();
                candidate.Y = format.GetMarginRight();
                candidate.X = format.GetMarginBottom();
                candidate.Rotation = format.GetLineWeight();
                if (shape.GetSecondaryShape() != null)
                {
                    candidate.Name = shape.GetSecondaryShape().__n3986650ff5624796dec5124f();
                }
                candidate.ShapeType = shape.GetShapeType();
                return candidate;
            }
        }
        return null;
    }

    protected static IShape AddShape(ShapeWrapperBase shape)
    {
        return CreateShape(shape, null);
    }

    protected static IShape AddShapeWithImage(ShapeWrapperBase shape, IPPImage image)
    {
        if (image != null)
        {
            return CreateShape(shape, image);
        }
        return AddShape(shape);
    }

    /// <summary>
    /// Group shapes skip format loading. The insert index comes from GetWrap and is clamped to
    /// Count, so a value of 7 with 3 shapes inserts at 3, which appends. SmartArt is appended and
    /// ignores the index. The Table case relies on CreateShapeWrapper having made a
    /// TextBlockContainer for that kind. A null kind takes the default branch and becomes an auto
    /// shape.
    /// </summary>
    private static IShape CreateShape(ShapeWrapperBase shape, IPPImage image)
    {
        ShapeFormatLoader format = shape.cachedContent.bonx;
        if (format == null)
        {
            return null;
        }
        ShapeKind4 kind = ShapeKind4.bjzh(shape.GetElement());
        if (kind == null || !kind.Equals(ShapeKind4.GroupShape))
        {
            format.Load();
        }
        int index = format.GetWrap();
        IShapeCollection shapes = shape.GetShapes();
        if (index >= shapes.Count)
        {
            index = shapes.Count;
        }
        IShape result = kind?.__n3986650ff5624796dec5124f() switch
        {
            "SmartArt" => shapes.AddSmartArt(format.GetMarginBottom(), format.GetMarginRight(), format.GetMarginTop(), format.GetMarginLeft(), shape.GetSmartArtLayout()),
            "AutoShape" => shapes.InsertAutoShape(index, shape.GetShapeType(), format.GetMarginBottom(), format.GetMarginRight(), format.GetMarginTop(), format.GetMarginLeft()),
            "Connector" => shapes.InsertConnector(index, shape.GetShapeType(), format.GetMarginBottom(), format.GetMarginRight(), format.GetMarginTop(), format.GetMarginLeft()),
            "GroupShape" => shapes.InsertGroupShape(index),
            "PictureFrame" => shapes.InsertPictureFrame(index, shape.GetShapeType(), format.GetMarginBottom(), format.GetMarginRight(), format.GetMarginTop(), format.GetMarginLeft(), image),
            "Table" => ((TextBlockContainer)(object)shape).bxbr(format),
            _ => shapes.InsertAutoShape(index, shape.GetShapeType(), format.GetMarginBottom(), format.GetMarginRight(), format.GetMarginTop(), format.GetMarginLeft()),
        };
        result.Rotation = format.GetLineWeight();
        if (shape.GetSecondaryShape() != null)
        {
            result.Name = shape.GetSecondaryShape().__n3986650ff5624796dec5124f();
        }
        return result;
    }

    internal IShape GetPlaceholder(PlaceholderType type)
    {
        return slideElement.FindPlaceholder(type);
    }
}
