/// <summary>
/// Draws and measures chart text elements on a Canvas. DrawCell and DrawBlock fill an element's
/// bounds with a brush from BrushFactory and draw a ShapeDrawing2 shape over it when akvs().aedk()
/// holds, then draw the text. DrawCell draws its text through DrawRotatedText, while DrawBlock and
/// MeasureBlock go through TextLayoutHelper and TextMeasurer3. DrawRotatedText handles 0 and 90 as
/// fixed angles, hands 255 to a direction-driven path, and turns any other value about the centre
/// of the bounds.
/// </summary>
internal struct ElementRenderer {
    public static void DrawCell(ChartContext context, CellItem2 item) {
        // Elements whose akvp() is an Axis2 are skipped entirely when the context's axnr().becc()
        // holds.
        if (item.atkt().akvp() is Axis2 && context.axnr().becc()) {
            return;
        }
        CellFormat3 format = item.atkt();
        if (item.aixt()) {
            Canvas canvas = context.rnj();
            item.atkt().akvv();
            System.Drawing.Rectangle bounds = item.atkt().bebl;
            using (System.Drawing.Brush brush = BrushFactory.bvjk(item.atkt().akvq(), ImageTextHelper.ToRectangleF(bounds))) {
                canvas.lpo(brush, bounds);
            }

            if (item.atkt().akvs().aedk()) {
                canvas.lpo(ShapeDrawing2.aibm(item.atkt().akvs()), bounds);
            }
            {
                System.Drawing.Drawing2D.GraphicsState savedState = null;
                {
                    bool hintChanged = false;
                    // The hint switches to AntiAlias only when both the context's and the
                    // element's akvq().bcgw() hold and the canvas is not already anti-aliased. The
                    // prior state is saved so it can be put back afterwards.
                    if (context.axnm().akvq().bcgw()) {
                        if (item.atkt().akvq().bcgw() && context.rnj().lqi() != System.Drawing.Text.TextRenderingHint.AntiAlias) {
                            savedState = context.rnj().lpx();
                            hintChanged = true;
                            context.rnj().lpn(System.Drawing.Text.TextRenderingHint.AntiAlias, false);
                        }
                    }
                    {
                        System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(format.bebl.X, format.bebl.Y, format.bebl.Width, format.bebl.Height);
                        // The text box is inset by atku() on both sides across the text's flow. At
                        // 90 degrees that is left and right, so X 10, width 100 and atku() 4 give
                        // X 14 and width 92. Other angles inset top and bottom, and 255 gets no
                        // inset.
                        if ( System.Math.Abs(item.aixj()) != 255) {
                            if ( System.Math.Abs(item.aixj()) == 90) {
                                textBounds.X += item.atku();
                                textBounds.Width -= 2 * item.atku();
                            } else {
                                textBounds.Y += item.atku();
                                textBounds.Height -= 2 * item.atku();
                            }
                        }
                        DrawRotatedText(context.rnj(), ImageTextHelper.ToRectangleF(textBounds), item.aixl(), item.aixj(), format.akvu(), format.akvx(), item.aixm(), item.aixn(), item.aixr());
                        // The saved state is restored only if this call changed the hint, so a
                        // hint the caller set stays in place.
                        if (context.axnm().akvq().bcgw() && format.akvq().bcgw()) {
                            if (hintChanged) {
                                context.rnj().lpn(savedState);
                            }
                        }
                    }
                }
            }
        }
    }
    public static void DrawBlock(ChartContext context, OperationResult block) {
         // A block with a zero color value, or one that is not visible, draws nothing.
         if ((int)block.GetColor() != 0 && block.IsVisible()) {
            Canvas canvas = context.rnj();
            CellFormat3 format = block.GetInner();
            format.akvv();
            System.Drawing.Rectangle bounds = format.bebl;

            using (System.Drawing.Brush brush = BrushFactory.bvjk(format.akvq(), ImageTextHelper.ToRectangleF(bounds))) {
                canvas.lpo(brush, bounds);
            }

            if (format.akvs().aedk()) {
                canvas.lpo(ShapeDrawing2.aibm(format.akvs()), bounds);
            }
            // Bold or italic blocks pass 255 to DrawTextRectangle in place of GetOpacity().
            if (block.IsBold() || block.IsItalic()) {
                TextLayoutHelper.DrawTextRectangle(canvas, format.bebl, block.GetName(), 255, format.akvu(), format.akvx(), block.GetFont(), block.GetBackground(), block.GetStatusCode(), block.GetMargin());
            } else {
                TextLayoutHelper.DrawTextRectangle(canvas, format.bebl, block.GetName(), block.GetOpacity(), format.akvu(), format.akvx(), block.GetFont(), block.GetBackground(), block.GetStatusCode(), block.GetMargin());
            }
        }
    }
    public static System.Drawing.Size MeasureBlock(ChartContext context, OperationResult block, System.Drawing.SizeF available, System.Drawing.Rectangle area) {
        CellFormat3 format = block.GetInner();
        System.Drawing.Size size = new System.Drawing.Size(0, 0);
        // Hidden or zero-color blocks measure as 0 by 0, and akvj.Size is set in every case, so
        // such blocks end up with an empty size.
        if ((int)block.GetColor() != 0) {
            if (block.IsVisible()) {
                size = TextMeasurer3.MeasureWrapped(context.rnj(), block.GetName(), block.GetOpacity(), format.akvu(), available, block.GetFont(), block.GetBackground(), context.rno());
                // bebp and bebq receive the area's width and height only when the block is
                // actually measured.
                format.bebp(area.Width);
                format.bebq(area.Height);
            }
        }

        format.akvj.Size = size;
        return size;
    }
    public static System.Drawing.Size MeasureText(Canvas canvas, CellItem2 item, System.Drawing.SizeF available) {
        return TextMeasurer3.MeasureWithRotation(canvas, item.aixl(), item.aixj(),
            item.atkt().akvu(), available, item.aixm(), item.aixn(), item, item.atkt().akvn().rno());
    }
    public static void DrawRotatedText(
            Canvas canvas, System.Drawing.RectangleF bounds,
            string text, int rotation, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical, TextDirection2 direction) {
        using (System.Drawing.StringFormat format = new System.Drawing.StringFormat())
        using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color)) {
            format.Alignment = TextMeasurer3.ToStringAlignment(horizontal);
            format.LineAlignment = TextMeasurer3.ToStringAlignment(vertical);
            System.Drawing.Drawing2D.GraphicsState state = null;
            // The switch uses the magnitude, but the transforms below use the signed value, so +90
            // and -90 turn the text in opposite directions.
            switch (System.Math.Abs(rotation)) {
                case 0:
                    canvas.lpn(
                        text,
                        font,
                        brush,
                        bounds,
                        format);
                    break;
                case 90:
                    // The origin moves to the centre of the bounds and rotates by the negated
                    // angle. The saved state is restored after drawing so that later drawing is
                    // not rotated.
                    state = canvas.lpx();
                    canvas.lpt(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2));
                    canvas.lpn((float)-rotation);
                    // Width and height swap, and the box is centred on the new origin: bounds 40
                    // wide and 100 high give a box at (-50, -20) that is 100 by 40.
                    System.Drawing.RectangleF rotatedBounds = new System.Drawing.RectangleF(-bounds.Height / 2, -bounds.Width / 2, bounds.Height, bounds.Width);
                    canvas.lpn(
                        text,
                        font,
                        brush,
                        rotatedBounds,
                        format);

                    canvas.lpn(state);
                    break;
                case 255:
                    TextMeasurer3.DrawText(canvas, text, font, color, bounds.X, bounds.Y, bounds.Width, bounds.Height, direction);
                    break;
                default:
                    state = canvas.lpx();
                    // The diagonal is the widest line the bounds can hold at any angle, so 30 by
                    // 40 bounds give 50. Text is measured unwrapped within that width, then drawn
                    // in a box of its measured size centred on the rotated origin.
                    double diagonal = System.Math.Sqrt(System.Math.Pow(bounds.Width, 2) + System.Math.Pow(bounds.Height, 2));
                    format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
                    System.Drawing.SizeF textSize = canvas.lpn(
                        text,
                        font,
                        (int)diagonal,
                        format);

                    canvas.lpt(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2));
                    canvas.lpn((float)-rotation);
                    System.Drawing.RectangleF textBounds = new System.Drawing.RectangleF(-textSize.Width / 2, -textSize.Height / 2, textSize.Width, textSize.Height);
                    canvas.lpn(
                        text,
                        font,
                        brush,
                        textBounds,
                        format);
                    canvas.lpn(state);
                    break;
            }
        }
    }
}
