using System.Drawing;

using Aspose.Rendering;

internal sealed class ShapeNodeSerializer : NodeSerializer
{
    /// <summary>
    ///     Gets the tag name of the serialized node.
    /// </summary>
    /// <returns>
    ///     The tag name.
    /// </returns>
    protected override string GetTagName()
    {
        return "Aspose.PSD.FileFormats.Ai.Layers.VectorPaths.AiVectorPathNodeConverter";
    }

    /// <summary>
    ///     Determines whether the converter can process the specified node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns><c>true</c> if the converter can process the specified node; otherwise, <c>false</c> .</returns>
    public override bool Accepts(GarmenixNode node)
    {
        // WriteContent relies on this check, because its as-cast yields null for any other node
        // type.
        return node is RasterNode;
    }

    /// <summary>
    ///     Converts the specified node to serializable form.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="converter">The converter.</param>
    protected override void WriteContent(GarmenixNode node, StreamBackedSource2 converter)
    {
        RasterNode aiNode = node as RasterNode;

        // The image bytes are stored by id, and CreateNode resolves the same id back to bytes.
        int nameId = converter.aufw().oin(aiNode.ImageData());
        converter.GetCache().ajwz("GradientNameId", nameId);
        converter.GetCache().ajwy("matrix", aiNode.tgc());

        converter.GetCache().ajwy("GradientPoint1", aiNode.Size());
        // Optional entries are written only when non-null, and reading treats them as optional
        // too.
        if (aiNode.Mask() != null)
        {
            converter.GetCache().ajwy("GradientHintPoint", aiNode.Mask());
        }

        if (aiNode.ColorProfile() != null)
        {
            converter.GetCache().ajwy("GradientOrigin", aiNode.ColorProfile());
        }

        if (aiNode.Effects() != null)
        {
            converter.GetCache().ajwy("GradientFillFormat", aiNode.Effects());
        }

        // The mode is written as an int but read back as a string and parsed.
        converter.GetCache().ajwy("GradientMode", (int)aiNode.Tag());
    }

    /// <summary>
    ///     Converts the specified node from its serial representation.
    /// </summary>
    /// <param name="info">The information.</param>
    /// <returns>The node.</returns>
    protected override GarmenixNode CreateNode(NodeValueParser info)
    {
        // Location, size and name id are required. If any one is missing, no node is built and
        // null is returned.
        if (!info.TryGetPointF("matrix", out PointF location) || !info.TryGetSizeF("GradientPoint1", out SizeF size)
            || !info.TryGetInt32("GradientNameId", out int nameId))
        {
            return null;
        }

        // A failed lookup leaves the out value at its default, and that default is passed to the
        // constructor unchanged.
        info.TryGetDoubleRect("GradientOrigin", out RelativeBounds origin);
        info.TryGetPointPair("GradientFillFormat", out ColorRange range);
        byte[] name = info.aufw().oin(nameId);

        RasterNode node = new RasterNode(location, size, name, origin, range);
        if (info.TryGetRegion("GradientHintPoint", out JumpLink hint))
        {
            node.tgc(hint);
        }

        // A missing or non-numeric mode leaves the mode as the constructor set it.
        if (info.TryGetStringOrEmpty("GradientMode", out string modeStringValue) && int.TryParse(modeStringValue, out int mode))
        {
            node.tgc((BlendMode2)mode);
        }

        return node;
    }
}
