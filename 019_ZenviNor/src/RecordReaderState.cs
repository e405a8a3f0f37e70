/*
 * Reads plotter commands one step at a time by walking a tree of extractors: each call tries the
 * current node's children against the stream, keeps the first match and moves to the node that the
 * match leads to. A remembered scale block and typed record carry over between calls, so a later
 * raster payload can pull in its follow-on chunks.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class RecordReaderState : PlotParserBase
{
    private PathOperatorFilter filter;
    private ScaledBlock scaledBlock;
    private TypedRecord typedRecord;
    /// <summary>
    /// Starting node of the extractor walk; ReadCommands replaces it after every successful
    /// extraction.
    /// </summary>
    private NodeBase current = new StepResolver();

    public RecordReaderState()
    {
    }

    protected override DataChunk3 CreateEndCommand() => new DefaultUnitSetting(-1L, new byte[1]);

    protected override PltPlotProperties ApplyProperties(PltPlotProperties properties) => (PltPlotProperties) new PltPlotSettings(properties);

    protected override DataChunk3[] ReadCommands(SeekableStreamBase context)
    {
        List<DataChunk3> commands = new List<DataChunk3>();
        try
        {
            if (context == null)
                return commands.ToArray();
            if (context.GetFlag())
                return commands.ToArray();
            // Only the first extractor that succeeds is used; when none match, the call returns an
            // empty array.
            foreach (ExtractorBase extractor in this.current.GetChildren())
            {
                if (context.GetFlag())
                    return commands.ToArray();
                DataChunk3 entity;
                if (extractor.TryExtract(context, out entity))
                {
                    this.current = this.current.WithFilter(entity);
                    commands.Add(entity);
                    // A BinaryFormatRecord ends the call at once, before the scale and
                    // typed-record bookkeeping below.
                    if (entity is BinaryFormatRecord)
                        return commands.ToArray();
                    ScaledBlock scaled = entity as ScaledBlock;
                    if (scaled != null)
                        this.scaledBlock = scaled;
                    TypedRecord typed = entity as TypedRecord;
                    if (typed != null)
                        this.typedRecord = typed;
                    if (entity is PayloadBlock)
                    {
                        PayloadBlock payload = (PayloadBlock) entity;
                        // && binds tighter than ||, so a RasterRow payload qualifies on its own,
                        // while a RasterPlane payload also needs the remembered typed record with
                        // a Square header.
                        if (payload.GetPayloadSource() == FamilyKind.RasterRow || payload.GetPayloadSource() == FamilyKind.RasterPlane && this.typedRecord != null && this.typedRecord.GetHeader() == LineCap2.Square)
                        {
                            ScaledBlock block = this.scaledBlock;
                            if (block != null && !double.IsNaN(block.GetScale()) && block.GetScale() > 0.0)
                            {
                                ResultMatcher matcher = new ResultMatcher();
                                // The remembered scale, truncated to int, caps the number of extra
                                // chunks; a scale of 3.7 allows 3, and reading stops early on a
                                // failed match or when the context flag is set.
                                for (int index = 0; !context.GetFlag() && index < (int) block.GetScale(); ++index)
                                {
                                    DataChunk3 entity1;
                                    if (!matcher.TryExtract(context, out entity1))
                                        break;
                                    commands.Add(entity1);
                                }
                                this.scaledBlock = (ScaledBlock) null;
                                this.typedRecord = (TypedRecord) null;
                            }
                        }
                    }
                    return commands.ToArray();
                }
            }
        }
        catch (Exception)
        {
            // Any exception discards this call's chunks, but changes to the current node and the
            // remembered blocks made before it remain.
            commands.Clear();
        }
        return commands.ToArray();
    }

    protected override SeekableStreamBase OpenReader(Stream stream) => (SeekableStreamBase) new ConcreteToken(stream);

    protected override SeekableStreamBase SwitchReader(SeekableStreamBase context) => (SeekableStreamBase) new ConcreteToken(context);

    protected override LazyFilterConverter SelectContinuations(
    IEnumerable<DataChunk3> plottingObjects)
    {
        // The same filter instance is returned every time, so a caller holding an earlier result
        // sees it reset.
        if (this.filter == null)
            this.filter = new PathOperatorFilter(plottingObjects);
        else
            this.filter.Reset(plottingObjects);
        return (LazyFilterConverter) this.filter;
    }
}
