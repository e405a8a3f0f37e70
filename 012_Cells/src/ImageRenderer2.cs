/// <summary>
/// Renders one cell's content to a stream through a hcd writer and a ColumnGroup2 emitter. The
/// drawing is sized either to the requested width and height or to the content itself. For
/// ViewBinding cells, a margin taken from the target chart item enlarges the content size, and the
/// target's own transform is chained under the alignment offset. The block is then emitted, and the
/// writer is flushed and closed.
/// </summary>
internal sealed class ImageRenderer2
{
    [Tracked]
    private CellData cellData;

    internal ImageRenderer2(CellData cellData)
    {
        this.cellData = cellData;
    }

    internal void RenderToStream(System.IO.Stream stream, PdfHandler handler, float width, float height, ine horizontalAlignment, ine verticalAlignment)
    {
        hbi renderer = handler.mgh;
        hcd pDFStreamWriter = new hcd(stream);
        handler.aeuz.bnef(handler.basr());
        ColumnGroup2 pDFStreamEmitter = new ColumnGroup2(new FontFallbackResolver(), pDFStreamWriter, renderer);
        // High-quality interpolation in the handler's settings turns this emitter flag on.
        pDFStreamEmitter.sgt(handler.aeuz.bnfu() == InterpolationMode2.HighQuality);
        if (renderer.bixv() != null)
        {
            renderer.bixa(new eic(pDFStreamEmitter.bzna(), renderer.bixv()));
            renderer.bixu().asnz();
        }
        double margin = 0.0;
        if (this.cellData is ViewBinding)
        {
            ChartItem item = ((ViewBinding)this.cellData).TargetValue();
            // When avai() holds, the margin is auzy(). It is replaced by 0.75 when avac() is false
            // and avaa() is 0, and then raised to at least 0.25. Otherwise the margin stays 0.
            if (item.bwqt().kfw().avai())
            {
                margin = item.bwqt().kfw().auzy();
                if (!item.bwqt().kfw().avac())
                {
                    if (item.bwqt().kfw().avaa() == 0)
                    {
                        margin = 0.75;
                    }
                }
                if (margin < 0.25)
                {
                    margin = 0.25;
                }
            }
        }
        // The margin is added once to each dimension: a width of 100 with margin 0.75 gives
        // 100.75.
        float contentWidth = (float)(this.cellData.GetWidthPoints() + margin);
        float contentHeight = (float)(this.cellData.albx() + margin);
        DrawingGroup matrix = new DrawingGroup();
        SizedBlock rectangle;
        // The requested size applies only when both sides are positive. Otherwise the block takes
        // the content size and no offset matrix is added.
        if (width > 0f && height > 0f)
        {
            rectangle = new SizedBlock(width, height);
            float offsetX;
            switch (horizontalAlignment)
            {
                case ine.Left:
                    offsetX = 0f;
                    break;
                case ine.Right:
                    offsetX = width - contentWidth;
                    break;
                case ine.Center:
                    offsetX = (width - contentWidth) / 2f;
                    break;
                default:
                    offsetX = 0f;
                    break;
            }
            // Negative offsets are clamped to 0. A width of 200 with centered content of 150 gives
            // 25, while content of 250 aligned right would give -50 and becomes 0.
            offsetX = ((offsetX < 0f) ? 0f : offsetX);
            float offsetY;
            switch (verticalAlignment)
            {
                case ine.Top:
                    offsetY = 0f;
                    break;
                case ine.Bottom:
                    offsetY = height - contentHeight;
                    break;
                case ine.Center:
                    offsetY = (height - contentHeight) / 2f;
                    break;
                default:
                    offsetY = 0f;
                    break;
            }
            offsetY = ((offsetY < 0f) ? 0f : offsetY);
            matrix.put(new System.Drawing.Drawing2D.Matrix(1f, 0f, 0f, 1f, offsetX, offsetY));
        }
        else
        {
            rectangle = new SizedBlock(contentWidth, contentHeight);
        }
        // The block holds the alignment group, which in turn holds the cell's target transform, so
        // both apply to what is emitted.
        rectangle.aroh(matrix);
        matrix.aroh(this.BuildTransform(handler.basr()));
        // The block is emitted, sgo() is then called without arguments, and the writer is flushed
        // and closed; nothing may write through it afterwards.
        pDFStreamEmitter.sgo(rectangle);
        pDFStreamWriter.Flush();
        rectangle = null;
        pDFStreamEmitter.sgo();
        pDFStreamWriter.Flush();
        pDFStreamWriter.Close();
        pDFStreamWriter = null;
        pDFStreamEmitter = null;
    }

    /// <summary>
    /// For cells that are not a ViewBinding, or whose target gives no matrix, an empty group is
    /// returned, so the chain in RenderToStream still has a node.
    /// </summary>
    private DrawingGroup BuildTransform(DeviceSettings settings)
    {
        DrawingGroup matrix = new DrawingGroup();
        if (this.cellData is ViewBinding)
        {
            DrawingGroup targetMatrix = ((ViewBinding)this.cellData).GetTarget().bwou(false, settings);
            if (targetMatrix != null)
            {
                matrix.aroh(targetMatrix);
            }
        }
        return matrix;
    }
}
