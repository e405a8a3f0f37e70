/*
 * A plain set of fields for a drawing shape's format, covering identity, visibility, arrows,
 * position, size, stroke, fill, wrap, image, connector and grouping. Other code reads and writes
 * these fields directly. The constructor gives both relative-position fields the same table
 * string, makes the shape inline, sets both arrows to medium width and zero length, and creates an
 * empty extraData. All remaining fields keep their default values: null, 0, false or the zero enum
 * value.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeFormat : FormatBase2
{
    internal string shapeId;
    internal bool isHidden;
    internal ArrowWidth startArrowWidth;
    internal ArrowWidth endArrowWidth;
    internal int startArrowLength;
    internal int endArrowLength;
    internal bool isLocked;
    internal StringProperties textProperties;
    /// <summary>
    /// Readonly fixes only the reference set in the constructor, not the contents of the object.
    /// </summary>
    internal readonly LinkTarget extraData;
    internal int zIndex;
    internal string alternativeText;
    internal string title;
    internal string hyperlink;
    internal string textPath;
    internal string positionHorizontalRelative;
    internal string positionHorizontal;
    internal string positionVerticalRelative;
    internal double left;
    internal double top;
    internal double width;
    internal double height;
    internal string positionVertical;
    internal string strokeColor;
    internal string strokeDash;
    internal string fillColor;
    internal string fillImage;
    internal WrapType wrapType;
    internal WrapSide wrapSide;
    internal string imageData;
    internal string imageSource;
    internal string imageName;
    internal string imageDescription;
    internal string imageCrop;
    internal string imageEffects;
    internal string connectorStart;
    internal string connectorEnd;
    internal string pathData;
    internal string adjustments;
    internal string shapeType;
    internal string styleName;
    internal string lineStyle;
    internal string lineJoin;
    internal string lineCap;
    internal string lineWidth;
    internal bool isInline;
    internal string anchorId;
    internal string groupId;
    internal string parentId;
    internal string nextId;
    internal bool isDecorative;

    internal ShapeFormat()
    {
        extraData = new LinkTarget();
        textProperties = null;
        positionVerticalRelative = StringTable2.Lookup(-2076890679);
        positionHorizontalRelative = StringTable2.Lookup(-2076890679);
        isInline = true;
        shapeId = null;
        isHidden = false;
        startArrowWidth = ArrowWidth.Medium;
        endArrowWidth = ArrowWidth.Medium;
        startArrowLength = 0;
        endArrowLength = 0;
        isLocked = false;
    }

    internal bool HasImageData()
    {
        // Only imageData is tested; the other image fields have no effect on the result.
        return imageData != null;
    }
}
