/*
 * Collects shape line and fill properties, keyed by numeric id, into string fields, then writes
 * them out as attributes through an IElementWriter2. SetProperty is called once per property
 * first; WriteFillAttributes and WriteShapeElement then emit the collected values, and
 * WriteShapeElement writes nothing unless some counted property was set. Colors go through the
 * ITextResolver, enum values through EnumFormatter, and other values through ShapeTypeChecker
 * helpers.
 */
using System;

using ZenbeMex.Drawing;

internal sealed class ShapeFormatWriter
{
    private readonly IElementWriter2 elementWriter;
    private readonly ITextResolver textResolver;

    /// <summary>
    /// Number of set properties that should make WriteShapeElement emit the element; ids that are
    /// ignored or only feed WriteFillAttributes are taken back out of it.
    /// </summary>
    private int propertyCount;

    private byte[] imageData;
    /// <summary>
    /// Only set through SetName, never by SetProperty.
    /// </summary>
    private string name;
    private string lineColor;
    private string lineOpacity;
    private string lineBackColor;
    private string lineFillType;
    private string lineFillName;
    private string lineWidth;
    private string lineStyle;
    private string dashStyle;
    private string startArrowType;
    private string endArrowType;
    private string startArrowWidth;
    private string startArrowLength;
    private string endArrowWidth;
    private string endArrowLength;
    private string joinStyle;
    private string endCap;
    private string auxiliaryValue;
    private string leadingValue;
    private string lineColorFirst;
    private string lineColorSecond;
    private string backColorFirst;
    private string backColorSecond;

    internal ShapeFormatWriter(IElementWriter2 writer, ITextResolver resolver)
    {
        this.elementWriter = writer;
        this.textResolver = resolver;
    }

    internal void SetProperty(int propertyId, object value)
    {
        // The count rises for every call, including ids the switch has no case for and repeated
        // ids; cases that should not count undo it with a decrement.
        ++this.propertyCount;
        switch (propertyId)
        {
            // Id 507 is accepted but ignored; the same holds for every case that only decrements.
            case 507:
                --this.propertyCount;
                break;

            case 450:
                this.lineBackColor = this.textResolver.GetTextFromColor((ColorValue)value);
                break;

            case 477:
                this.backColorFirst = ShapeTypeChecker.erpz(value);
                break;

            case 479:
                this.backColorSecond = ShapeTypeChecker.erpy(value);
                break;

            case 478:
            case 482:
                --this.propertyCount;
                break;

            // Ids 448, 473, 475, 505, 508 and 459 store values used only by WriteFillAttributes,
            // so they decrement and never make the shape element appear on their own.
            case 448:
                this.lineColor = this.textResolver.GetTextFromColor((ColorValue)value);
                --this.propertyCount;
                break;

            case 473:
                this.lineColorFirst = ShapeTypeChecker.erpz(value);
                --this.propertyCount;
                break;

            case 475:
                this.lineColorSecond = ShapeTypeChecker.erpy(value);
                --this.propertyCount;
                break;

            case 451:
            case 474:
            case 481:
                --this.propertyCount;
                break;

            case 462:
                this.dashStyle = EnumFormatter.aomf((DashStyle)value);
                break;

            case 463:
                --this.propertyCount;
                break;

            case 465:
                this.endArrowType = EnumFormatter.aomf((ArrowType)value);
                break;

            case 469:
                this.endArrowLength = EnumFormatter.aomf((ArrowLength)value);
                break;

            case 468:
                this.endArrowWidth = EnumFormatter.aomf((ArrowWidth)value);
                break;

            case 471:
                this.endCap = EnumFormatter.aomf((EndCap)value);
                break;

            case 454:
                this.lineFillName = (string)value;
                break;

            case 455:
            case 457:
            case 458:
            case 510:
            case 4121:
                --this.propertyCount;
                break;

            case 452:
                this.lineFillType = EnumFormatter.aomf((FillType)value);
                break;

            case 456:
            case 509:
                --this.propertyCount;
                break;

            // Image bytes are kept as given and still count, though WriteShapeElement does not
            // write them; callers read them back with GetImageData.
            case 4111:
                this.imageData = (byte[])value;
                break;

            case 505:
                this.auxiliaryValue = ShapeTypeChecker.erpx(value);
                --this.propertyCount;
                break;

            case 470:
                this.joinStyle = EnumFormatter.aomf((JoinStyle)value);
                break;

            case 460:
            case 511:
                --this.propertyCount;
                break;

            case 508:
                this.leadingValue = ShapeTypeChecker.erpx(value);
                --this.propertyCount;
                break;

            case 449:
                this.lineOpacity = ShapeTypeChecker.erpw(value);
                break;

            case 503:
                --this.propertyCount;
                break;

            case 464:
                this.startArrowType = EnumFormatter.aomf((ArrowType)value);
                break;

            case 467:
                this.startArrowLength = EnumFormatter.aomf((ArrowLength)value);
                break;

            case 466:
                this.startArrowWidth = EnumFormatter.aomf((ArrowWidth)value);
                break;

            case 461:
                this.lineStyle = EnumFormatter.aomf((ShapeLineStyle)value);
                break;

            case 504:
            case 506:
                --this.propertyCount;
                break;

            case 459:
                // A width of zero or less leaves any earlier lineWidth unchanged; value must be a
                // boxed int or the cast throws.
                if((int)value > 0)
                    this.lineWidth = ShapeTypeChecker.erpw((int)value);
                --this.propertyCount;
                break;
        }
    }

    internal void WriteFillAttributes()
    {
        // Unlike WriteShapeElement, this does not look at propertyCount, so it writes even when no
        // counted property was set.
        this.elementWriter.eycp(StringTable.cgza(1247384418), this.leadingValue);
        
        // The color text gets the formatted first/second pair appended only when both parts have
        // content; otherwise the plain line color is written.
        string str = this.lineColor;

        if (TextUtilities.HasContent(this.lineColorFirst) && TextUtilities.HasContent(this.lineColorSecond))
            str += String.Format(StringTable.cgza(1247381869), this.lineColorFirst, this.lineColorSecond);

        this.elementWriter.eycp(StringTable.cgza(1247384544), str);
        this.elementWriter.eycp(StringTable.cgza(1247384489), this.lineWidth);
        this.elementWriter.eycp(StringTable.cgza(1247384356), this.auxiliaryValue);
    }

    internal void WriteShapeElement()
    {
        // A count of zero means only uncounted ids were set, so no element is written at all.
        if (this.propertyCount <= 0)
            return;

        // brdo is called with a name here and with no arguments at the end, bracketing every
        // attribute write below.
        this.elementWriter.brdo(StringTable.cgza(1247381852));

        this.elementWriter.eycp(this.textResolver.GetPrefix(), this.name);

        // The fill name attribute is written through brdp whenever a fill name exists or the shape
        // has a name, so it can be passed null in the second case.
        if (this.lineFillName != null || TextUtilities.HasContent(this.name))
            this.elementWriter.brdp(StringTable.cgza(1247386585), this.lineFillName);

        this.elementWriter.eycp(StringTable.cgza(1247385425), this.joinStyle);
        this.elementWriter.eycp(StringTable.cgza(1247385409), this.dashStyle);
        this.elementWriter.eycp(StringTable.cgza(1247285396), this.lineStyle);
        this.elementWriter.eycp(StringTable.cgza(1247385393), this.endCap);
        this.elementWriter.eycp(StringTable.cgza(1247385375), this.startArrowType);
        this.elementWriter.eycp(StringTable.cgza(1247385358), this.startArrowWidth);
        this.elementWriter.eycp(StringTable.cgza(1247385328), this.startArrowLength);
        this.elementWriter.eycp(StringTable.cgza(1247385305), this.endArrowType);
        this.elementWriter.eycp(StringTable.cgza(1247385290), this.endArrowWidth);
        this.elementWriter.eycp(StringTable.cgza(1247385278), this.endArrowLength);
        this.elementWriter.eycp(StringTable.cgza(1247612326), this.lineOpacity);
        // Back color follows the same pairing rule as the line color in WriteFillAttributes.
        string str = this.lineBackColor;

        if (TextUtilities.HasContent(this.backColorFirst) && TextUtilities.HasContent(this.backColorSecond))
            str += String.Format(StringTable.cgza(1247381869), this.backColorFirst, this.backColorSecond);

        this.elementWriter.eycp(StringTable.cgza(1247388830), str);
        this.elementWriter.eycp(StringTable.cgza(1247285991), this.lineFillType);
        this.elementWriter.brdo();
    }

    internal byte[] GetImageData() => this.imageData;

    internal string GetName() => this.name;

    internal void SetName(string value) => this.name = value;

    internal string GetJoinStyle() => this.joinStyle;

    /// <summary>
    /// The count grows only when the join style goes from empty to non-empty, so repeated sets do
    /// not inflate it; clearing it does not decrement.
    /// </summary>
    internal void SetJoinStyle(string value)
    {
        if (!TextUtilities.HasContent(this.joinStyle) && TextUtilities.HasContent(value))
            ++this.propertyCount;

        this.joinStyle = value;
    }
}
