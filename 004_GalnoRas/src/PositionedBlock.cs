/*
 * Lays text lines into a text rectangle on a slide and tracks their stacked size in an ItemLayout.
 * Place accepts a line when the annotation is neither crushed nor autofitted, or when the layout
 * still has room. The first line that does not fit latches textAdjusted; after that, every further
 * line gets IsClipped(false), and SetPosition and SetSize pass heights on to the layout. SetAnchor
 * then moves the block's top for top, middle or bottom alignment.
 */
using System.Drawing;

internal sealed class PositionedBlock : IPositionable2
{
    private readonly SizeF slideSize;
    private readonly RectangleF textRectangle;
    private readonly AnnotationRecord annotationRecord;
    private readonly ItemLayout currentTextCoordinates;
    /// <summary>
    /// Once true, it stays true for this instance; nothing resets it.
    /// </summary>
    private bool textAdjusted;
    public PositionedBlock(SizeF slideSize, RectangleF textRectangle, AnnotationRecord annotationRecord)
    {
        this.slideSize = slideSize;
        this.textRectangle = textRectangle;
        this.annotationRecord = annotationRecord;
        // Starts the layout with the slide's size and the text rectangle's top-left corner.
        currentTextCoordinates = new ItemLayout();
        currentTextCoordinates.SetExtent((double)slideSize.Width);
        currentTextCoordinates.SetHeight((double)slideSize.Height);
        currentTextCoordinates.SetX(textRectangle.X);
        currentTextCoordinates.Y((double)textRectangle.Y);
    }
    public void Place(LineLayoutBase line, IPointHandler handler, double xOffsetInShape, double rightOffset, Alignment2 alignment)
    {
        if (textAdjusted)
        {
            line.IsClipped(false);
            return;
        }
        if (IsUnlimited() || currentTextCoordinates.CanAddItem(line, handler))
        {
            currentTextCoordinates.AddItem(line, handler);
            line.IsClipped(true);
            AlignLine(line, alignment, xOffsetInShape, rightOffset);
            return;
        }
        textAdjusted = true;
        line.IsClipped(false);
    }
    private void AlignLine(LineLayoutBase line, Alignment2 alignment, double xOffsetInShape, double rightOffset)
    {
        RectangleF value = textRectangle;
        // Lines are aligned between the rectangle's left edge plus xOffsetInShape and its right
        // edge minus rightOffset.
        line.Align(alignment, value.X + xOffsetInShape, value.X + value.Width - rightOffset);
    }
    public void SetPosition(double height)
    {
        if (textAdjusted)
        {
            currentTextCoordinates.AddItem(height);
        }
    }
    public void SetSize(double lineHeight)
    {
        if (textAdjusted)
        {
            currentTextCoordinates.CanAddItem(lineHeight);
        }
    }

    /// <summary>
    /// Returns the slide width, not a position along the text.
    /// </summary>
    public double GetPosition()
    {
        return slideSize.Width;
    }
    public void SetAnchor(ValidationResult aligment)
    {
        double num = 0.0;
        switch (aligment)
        {
            case ValidationResult.Top:
                num = 0.0;
                break;
            case ValidationResult.Middle:
                // With a rectangle height of 100 and an extent of 40, middle moves the top down by
                // 30 and bottom by 60; any other value leaves the top at the rectangle's top.
                num = (textRectangle.Height - currentTextCoordinates.GetExtent()) / 2.0;
                break;
            case ValidationResult.Bottom:
                num = textRectangle.Height - currentTextCoordinates.GetExtent();
                break;
        }
        currentTextCoordinates.MoveTop(textRectangle.Y + num);
    }
    private bool IsUnlimited()
    {
        if (annotationRecord.IsTextCrushed())
        {
            return false;
        }
        return annotationRecord.GetAutofitType() == AutofitType.None;
    }
}
