/*
 * Holds three small types. ConfigSection is an ExportContext4.Config export target that pairs a
 * Point2 with a PropertyBag2 and builds its label from both. StreamSource2 exposes one lkt stream
 * both as a Stream and as a binary data handle. PositionHolder2 caches the point reported by
 * dvsi().dayt() whenever its position is updated.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Markup;
using ZenbeMex.Rendering;

internal sealed class ConfigSection : ExportTargetBase
{
    private readonly Point2 sourceNode;
    private readonly PropertyBag2 formatInfo;

    internal ConfigSection(Point2 sourceNode, PropertyBag2 formatInfo) : base(ExportContext4.Config)
    {
        this.sourceNode = sourceNode;
        this.formatInfo = formatInfo;
    }

    /// <summary>
    /// The label is the source node's cicm() and the format info's byxu().byxv(), each followed by
    /// a fixed table string.
    /// </summary>
    internal override string Label()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GetSourceNode().cicm());
        builder.Append(StringTable.cgza(1247614452));
        builder.Append(GetFormatInfo().byxu().byxv());
        builder.Append(StringTable.cgza(1247613021));
        return builder.ToString();
    }

    internal Point2 GetSourceNode()
    {
        return sourceNode;
    }

    internal PropertyBag2 GetFormatInfo()
    {
        return formatInfo;
    }
}

internal sealed class StreamSource2 : IStreamSource3, IDataProvider
{
    private readonly lkt stream;

    internal StreamSource2(lkt stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Returns the same stream instance on every call, so all callers share its position.
    /// </summary>
    public Stream OpenStream()
    {
        return stream;
    }

    public Asn1Object GetDataHandle()
    {
        try
        {
            // A read failure surfaces as InvalidOperationException, whose message puts a table
            // string in front of the IOException message and keeps the original as the inner
            // exception.
            return BinaryValue.FromBytesTrusted(stream.cowm());
        }
        catch (IOException ex)
        {
            throw new InvalidOperationException(StringTable.cgza(1246002539) + ex.Message, ex);
        }
    }
}

internal sealed class PositionHolder2 : ComponentBase2
{
    private PointF position;

    protected override void UpdatePosition()
    {
        SetPosition(dvsi().dayt());
    }

    /// <summary>
    /// Returns the default PointF, (0, 0), until UpdatePosition has run.
    /// </summary>
    public PointF GetPosition()
    {
        return position;
    }

    private void SetPosition(PointF value)
    {
        position = value;
    }
}
