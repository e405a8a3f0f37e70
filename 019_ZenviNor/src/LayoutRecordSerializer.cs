using System.Collections.Generic;

/// <summary>
/// Serializer of axis label blocks.
/// </summary>
internal sealed class LayoutRecordSerializer : ElementWriterBase
{
    /// <summary> Gets the name of the serialized type. </summary>
    /// <returns> The name of the type. </returns>
    protected override string __nfbc6ebc9175afed9c6950c16()
    {
        return ResourceStrings2.GetString(-922771685);
    }

    /// <summary> Check if can serialize. </summary>
    /// <param name="node"> The object to be serialized. </param>
    /// <returns> True if it is an axis label block, otherwise false. </returns>
    public override bool CanHandle(NodeBase5 node)
    {
        // Only axis label blocks are handled; the casts in the other methods rely on this check.
        bool result = node is AxisLabelBlock;
        return result;
    }

    /// <summary>
    /// Writes the attributes of the block.
    /// </summary>
    /// <param name="element">The block.</param>
    /// <param name="context">The render context.</param>
    protected override void WriteAttributes(ShapeElement element, StreamRenderContext context)
    {
        ValueWriter13 writer = context.GetLayerRenderer();
        writer.WriteAttribute(ResourceStrings2.GetString(-922771689), ((AxisLabelBlock)element).GetCount());
    }

    /// <summary> Writes the child elements of the block. </summary>
    /// <param name="element"> The block. </param>
    /// <param name="context"> The render context. </param>
    protected override void WriteChildren(ShapeElement element, StreamRenderContext context)
    {
        AxisLabelBlock block = element as AxisLabelBlock;
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-923558732), block.GetFont());
        // The labels are copied into an array because WriteElement is given a string array here.
        string[] labels = new string[block.GetLabels().Count];
        block.GetLabels().CopyTo(labels);
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922775316), labels);
        context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922771663), block.GetSize());
    }

    /// <summary> Reads the stored values into the block. </summary>
    /// <param name="element"> The block to read into. </param>
    /// <param name="reader"> The value reader. </param>
    protected override void ReadExtras(ShapeElement element, ScopedValueReader reader)
    {
        AxisLabelBlock block = element as AxisLabelBlock;

        int count;
        // Each value is applied only if present, so missing entries keep the block's defaults; the
        // font is read last though it is written first.
        if (reader.TryGetInt(ResourceStrings2.GetString(-922771689), out count))
        {
            block.SetCount(count);
        }

        List<string> labels;
        if (reader.TryGetNames(ResourceStrings2.GetString(-922775316), out labels))
        {
            block.SetLabels(labels);
        }

        FloatPoint size;
        if (reader.TryGetSize(ResourceStrings2.GetString(-922771663), out size))
        {
            block.SetSize(size);
        }

        TextFont2 font;
        if (reader.TryGetTextStyle(ResourceStrings2.GetString(-923558732), out font))
        {
            block.SetFont(font);
        }
    }

    /// <summary> Creates a new block. </summary>
    /// <returns> The block. </returns>
    protected override ShapeElement CreateTarget()
    {
        return new AxisLabelBlock();
    }
}
