/*
 * Picks a renderer subclass from the metafile's detected kind and turns the metafile into a node
 * scaled to a requested size. Render calls CreateNode, which tries the subclass's vector output
 * from RenderCore or falls back to a bitmap built by MetafileRenderer2. It then appends a
 * transform that maps the metafile bounds onto the target rectangle. The shared LayoutContext2
 * supplies the page size, the enabled flag and the formatter used for logging.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Base class for the metafile renderers.
/// </summary>
internal abstract class MetafileRenderer
{
    internal readonly LayoutContext2 context;
    private readonly MetafileReader reader;

    [MarkerAttribute2(true)]
    protected abstract CloneableNode RenderCore(FieldState state);

    protected MetafileRenderer(MetafileReader reader, LayoutContext2 context)
    {
        this.context = context;
        this.reader = reader;
        // The reader has to be assigned before this check because GetMetafile returns that field;
        // an empty page size is then filled from the metafile bounds.
        if (this.context.GetPageSize().IsEmpty)
        {
            this.context.SetPageSize(this.GetMetafile().GetBounds().Size);
        }
    }

    /// <summary>
    /// Creates a renderer for the specified metafile data.
    /// </summary>
    public static MetafileRenderer Create(byte[] data, LayoutContext2 context)
    {
        return CreateFor(new MetafileReader(data), context);
    }

    /// <summary>
    /// Creates a renderer that matches the type of the metafile.
    /// </summary>
    public static MetafileRenderer CreateFor(MetafileReader reader, LayoutContext2 context)
    {
        switch (reader.GetMetafileType())
        {
            case MetafileKind.Wmf:
            case MetafileKind.WmfPlaceable:
                return new EmfRenderer2(reader, context);
            case MetafileKind.EmfPlusOnly:
                return new SessionRunner(reader, context);
            case MetafileKind.EmfPlusDual:
                return new EmfDualMetafileRenderer(reader, context);
            case MetafileKind.Emf:
                return new QueryExecutor(reader, context);
        }

        // Reached for any metafile kind not listed in the switch.
        throw new InvalidOperationException("Unknown metafile type.");
    }

    [MarkerAttribute2(true)]
    public CloneableNode Render(SizeF size, FieldState state)
    {
        CloneableNode node = this.CreateNode(state);
        if (node == null)
        {
            return null;
        }

        this.ApplyTransform(node, size);
        return node;
    }

    private void ApplyTransform(CloneableNode node, SizeF size)
    {
        if (node.Format() == null)
        {
            node.SetFormat(new TransformMatrix());
        }

        // Maps the reader's bounds onto a rectangle at the origin with the requested size.
        // Appending keeps any transform the node already had and applies this mapping after it.
        TransformMatrix matrix = TransformMatrix.FromRectangles(this.reader.GetBounds(), new RectangleF(PointF.Empty, size));
        node.Format().Multiply(matrix, MatrixOrder.Append);
    }

    public virtual CloneableNode CreateNode(FieldState state)
    {
        if (state.IsContentKindAllowed())
        {
            CloneableNode node = this.RenderCore(state);
            // Vector output is kept unless the context is enabled and the state reports content
            // kind none. Only in that case is the warning logged and RenderCore's node discarded
            // in favour of a bitmap. States that disallow the content kind skip RenderCore
            // altogether.
            if (!this.context.GetEnabled() || !state.IsContentKindNone())
            {
                return node;
            }

            this.LogFallback();
        }

        return this.RenderBitmap(state);
    }

    private CloneableNode RenderBitmap(FieldState state)
    {
        return new MetafileRenderer2(this.reader, this.context).LoadInternal(false, state.GetIsActive());
    }

    private void LogFallback()
    {
        this.context.GetFormatter().Log(LogLevel3.Warning, LogCategory.Rendering, "Metafile cannot be correctly rendered as vector graphics. Fallback to bitmap rendering will be performed.");
    }

    public MetafileReader GetMetafile()
    {
        return this.reader;
    }
}
