/*
 * Gathers the fill properties of one shape, passed in by numeric id, as formatted strings and
 * flags, then writes them through ElementWriter4. ApplyProperty calls must come before the write
 * methods, which read only what has already been stored. WriteAttributes puts the fill colour and
 * filled state on the shape itself, and WriteShape writes the remaining settings as a separate
 * element. propertyCount leaves out the ids used only by WriteAttributes, and WriteShape writes
 * nothing while it is zero. Image data is only stored here and returned by GetImageData.
 */
using ww = ZenbeMex;
using wd = ZenbeMex.Drawing;
internal sealed class ShapeOptionsCollector
{
    private readonly ElementWriter4 writer;

    private readonly ww.Drawing.ShapeBase shape;

    private readonly IResourceResolver resolver;

    /// <summary>
    /// Count of applied ids that enable WriteShape; ApplyProperty shows which ids are taken back
    /// out.
    /// </summary>
    private int propertyCount;

    private byte[] imageData;

    private string name;

    /// <summary>
    /// Set when the fill type is ShadeCenter, and isShapeShade when it is ShadeShapeCenter. Neither
    /// flag is ever cleared, and WriteShape adds its extra eycm entry if either is set.
    /// </summary>
    private bool isCenterShade;

    private bool isShapeShade;

    private string fillType;

    private string fillColor;

    private string fillColorExt;

    private string fillColorExtK;

    private string backColorExt;

    private string backColorExtK;

    private string opacity;

    private string backColor;

    private string backOpacity;

    private string blipName;

    private string angle;

    private string focus;

    private string toLeft;

    private string toTop;

    private string sizeMode;

    private string shadeColors;

    private string originX;

    private string originY;

    private string shapeOriginX;

    private string shapeOriginY;

    private string shadeMethod;

    private string shapeAligned;

    private string recolored;

    private string filled;

    private string fillRectangle;

    internal ShapeOptionsCollector(ww.Drawing.ShapeBase shape, ElementWriter4 writer, IResourceResolver resolver)
    {
        this.writer = writer;
        this.shape = shape;
        this.resolver = resolver;
    }

    /// <summary>
    /// Stores a formatted value for each recognised id. Every call first counts itself, then some
    /// calls are uncounted again: the ids that only feed WriteAttributes (385, 414, 416, 443), the
    /// ids 415, 422 and 444 to 446, and false values of 441 and 442. Ids in the long list at the
    /// end, and ids not listed at all, stay counted but store nothing. A value of the wrong type
    /// for its id throws on the cast.
    /// </summary>
    internal void ApplyProperty(int id, object value)
    {
        propertyCount++;
        switch (id)
        {
            case 395:
                angle = ValueFormatter.FormatNullableInt(value);
                return;
            case 387:
                // Back colour is resolved here and later combined with its extension strings by
                // WriteColor.
                backColor = resolver.cmqq((ColorValue)value);
                return;
            case 418:
                backColorExt = ValueFormatter.FormatColorTriple(value);
                return;
            case 420:
                backColorExtK = ValueFormatter.FormatSignedDelta(value);
                return;
            case 388:
                backOpacity = ValueFormatter.FormatNullableInt(value);
                return;
            case 391:
                blipName = (string)value;
                return;
            case 385:
                fillColor = resolver.cmqq((ColorValue)value);
                propertyCount--;
                return;
            case 414:
                fillColorExt = ValueFormatter.FormatColorTriple(value);
                propertyCount--;
                return;
            case 415:
            case 422:
                propertyCount--;
                return;
            case 416:
                fillColorExtK = ValueFormatter.FormatSignedDelta(value);
                propertyCount--;
                return;
            case 405:
                sizeMode = EnumTextCodec.FormatTextKind((ShapeGeometry5)value);
                return;
            case 443:
                filled = ValueFormatter.FormatNullableBool(value);
                propertyCount--;
                return;
            case 396:
                focus = ValueFormatter.FormatIntWithUnit((int)value);
                return;
            case 444:
            case 445:
            case 446:
                propertyCount--;
                return;
            case 4110:
                // The image bytes are only kept for GetImageData; neither write method uses them.
                imageData = (byte[])value;
                return;
            case 447:
                fillRectangle = ValueFormatter.FormatNullableBool(value);
                return;
            case 386:
                opacity = ValueFormatter.FormatNullableInt(value);
                return;
            case 408:
                originX = ValueFormatter.FormatNullableInt(value);
                return;
            case 409:
                originY = ValueFormatter.FormatNullableInt(value);
                return;
            case 441:
                // Only a true value is recorded; false leaves shapeAligned null and removes this
                // call from the count.
                if ((bool)value)
                {
                    shapeAligned = ValueFormatter.FormatNullableBool(value);
                    return;
                }

                propertyCount--;
                return;
            case 407:
                shadeColors = ValueFormatter.FormatIndexedItems((CellInfo[])value, resolver);
                return;
            case 412:
                // The value is compared with one specific code: a match gives one shadeMethod
                // string, and any other value gives the other.
                if (1073741835 == (int)value)
                {
                    shadeMethod = StringTable.cgza(1247388717);
                    return;
                }

                shadeMethod = StringTable.cgza(1247103498);
                return;
            case 410:
                shapeOriginX = ValueFormatter.FormatNullableInt(value);
                return;
            case 411:
                shapeOriginY = ValueFormatter.FormatNullableInt(value);
                return;
            case 397:
                toLeft = ValueFormatter.FormatIntWithSuffix((int)value, false);
                return;
            case 398:
                toTop = ValueFormatter.FormatIntWithSuffix((int)value, false);
                return;
            case 384:
                // fillType is set for every kind, and the two shade kinds also raise their flags.
                fillType = EnumTextCodec.FormatAlignmentKind((ToneKind)value);
                if (ToneKind.ShadeCenter == (ToneKind)value)
                {
                    isCenterShade = true;
                    return;
                }

                if (ToneKind.ShadeShapeCenter == (ToneKind)value)
                {
                    isShapeShade = true;
                    return;
                }

                return;
            case 442:
                if ((bool)value)
                {
                    recolored = ValueFormatter.FormatNullableBool(value);
                    return;
                }

                propertyCount--;
                return;
            case 390:
            case 389:
            case 392:
            case 393:
            case 394:
            case 419:
            case 399:
            case 400:
            case 413:
            case 401:
            case 402:
            case 403:
            case 421:
            case 423:
            case 404:
            case 406:
            case 417:
            case 424:
            case 425:
            case 426:
            case 427:
            case 428:
            case 429:
            case 430:
            case 431:
            case 432:
            case 433:
            case 434:
            case 435:
            case 436:
            case 437:
            case 438:
            case 439:
            case 440:
                return;
        }
    }

    internal void WriteAttributes()
    {
        // Line shapes get no filled attribute, while the fill colour is written for every shape
        // type.
        if (wd.ShapeType.Line != shape.ShapeType)
        {
            writer.eycp(StringTable.cgza(1247606302), filled);
        }

        WriteColor(StringTable.cgza(1247285968), fillColor, fillColorExt, fillColorExtK);
    }

    /// <summary>
    /// Writes the separate element for the settings other than fill colour, and skips it entirely
    /// when propertyCount is 0 or below.
    /// </summary>
    internal void WriteShape()
    {
        if (propertyCount <= 0)
        {
            return;
        }

        writer.brdo(StringTable.cgza(1247386606));
        // The name is written under an attribute name that the resolver supplies, and blipName
        // follows only when a name has been set through SetName.
        writer.eycp(resolver.cwnj(), name);
        if (name != null)
        {
            writer.brdp(StringTable.cgza(1247386585), blipName);
        }

        writer.eycp(StringTable.cgza(1247612326), opacity);
        WriteColor(StringTable.cgza(1247388830), backColor, backColorExt, backColorExtK);
        writer.eycp(StringTable.cgza(1247386571), backOpacity);
        writer.eycp(StringTable.cgza(1247388809), sizeMode);
        writer.eycn(StringTable.cgza(1247571904), originX, originY);
        writer.eycn(StringTable.cgza(1247103616), shapeOriginX, shapeOriginY);
        writer.eycp(StringTable.cgza(1247388850), shapeAligned);
        writer.eycp(StringTable.cgza(1247208887), recolored);
        writer.eycp(StringTable.cgza(1247254475), angle);
        writer.eycp(StringTable.cgza(1247388804), shadeColors);
        // The two offsets are written as a pair when either one is set, followed by a brdp entry
        // with an empty value.
        if (toLeft != null || toTop != null)
        {
            writer.eycn(StringTable.cgza(1247388768), toLeft, toTop);
            writer.brdp(StringTable.cgza(1247388756), string.Empty);
        }

        writer.eycp(StringTable.cgza(1247609702), shadeMethod);
        writer.eycp(StringTable.cgza(1247733868), focus);
        writer.eycp(StringTable.cgza(1247136171), fillType);
        writer.eycp(StringTable.cgza(1247386554), fillRectangle);
        if (isCenterShade || isShapeShade)
        {
            // When both shade flags are set, the ShadeCenter string is the one written.
            writer.eycm(StringTable.cgza(1247386529), StringTable.cgza(1247390265), StringTable.cgza(1247649339),
                StringTable.cgza(1247136171), isCenterShade ? StringTable.cgza(1247388690) : StringTable.cgza(1247388677));
        }

        writer.brdo();
    }

    /// <summary>
    /// Joins color with both extension strings through a format string only when dwlf accepts each
    /// extension. Otherwise color is written alone, so one extension without the other is dropped.
    /// </summary>
    private void WriteColor(string attributeName, string color, string extension, string extensionK)
    {
        string value = StringHelper.dwlf(extension) && StringHelper.dwlf(extensionK) ? string.Format(StringTable.cgza(1247386524), color,
            extension, extensionK) : color;
        writer.eycp(attributeName, value);
    }

    internal byte[] GetImageData()
    {
        return imageData;
    }

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }
}
