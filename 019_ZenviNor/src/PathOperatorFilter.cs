/*
 * Turns a sequence of chunks into PlotDocument objects by keeping a current document and pending
 * settings between TryConvert calls. Command, LineCap and Family chunks set the settings. A Family
 * chunk also starts a new current document from them together with the last scale and relative
 * flag. Data chunks add a byte node to the current document. Reset, Scale and Flush chunks end the
 * current document and return it when there is one. Reset also clears the settings, while Scale
 * records the scale and relative flag for the next document.
 */
using System.Collections.Generic;

/// <summary>
/// Groups incoming path blocks into drawing documents.
/// </summary>
internal sealed class PathOperatorFilter : LazyFilterConverter
{
    private CommandKind2 commandKind;
    private LineCap2 lineCap;
    private FamilyKind family;
    /// <summary>
    /// Reset leaves this flag as it is; only a Scale chunk sets it.
    /// </summary>
    private bool isRelative;
    /// <summary>
    /// NaN stands for a scale not yet given; Reset restores it.
    /// </summary>
    private double scale = double.NaN;

    public PathOperatorFilter(IEnumerable<DataChunk3> chunks) : base(chunks)
    {
    }

    protected override bool TryConvert(DataChunk3 chunk, out PlotDocument document)
    {
        // Returns true only when a finished document is handed out; chunks that are not
        // ElementFactory2, or that have the wrong type for their kind, are ignored.
        document = null;
        ElementFactory2 element = chunk as ElementFactory2;
        if (element == null)
        {
            return false;
        }

        switch (element.CreateElement())
        {
            case BlockKind.Reset:
                // The settings are cleared after the document is taken, so the next Family chunk
                // starts from defaults and a NaN scale.
                document = this.Current();
                this.SetCurrent(null);
                this.commandKind = default(CommandKind2);
                this.lineCap = default(LineCap2);
                this.family = default(FamilyKind);
                this.scale = double.NaN;
                return document != null;

            case BlockKind.Data:
                // Data before any Family chunk has no document to join and is dropped.
                if (this.Current() == null)
                {
                    return false;
                }

                HeaderReader13 header = element as HeaderReader13;
                if (header == null)
                {
                    return false;
                }

                this.Current().AddObject(new ByteValueNode(header.ReadFirstByte()));
                return false;

            case BlockKind.LineCap:
                TypedRecord record = element as TypedRecord;
                if (record == null)
                {
                    return false;
                }

                this.lineCap = record.GetHeader();
                return false;

            case BlockKind.Command:
                TargetedChunk target = element as TargetedChunk;
                if (target == null)
                {
                    return false;
                }

                this.commandKind = target.GetTarget();
                return false;

            case BlockKind.Family:
                PayloadBlock payloadBlock = element as PayloadBlock;
                if (payloadBlock == null)
                {
                    return false;
                }

                this.family = payloadBlock.GetPayloadSource();
                // Settings seen since the last reset are fixed into the document here, so Command
                // or LineCap chunks after this affect only later documents.
                this.SetCurrent(EntityTemplate.Create(this.commandKind, this.lineCap, this.family, this.scale, this.isRelative));
                return false;

            case BlockKind.Scale:
                document = this.Current();
                this.SetCurrent(null);
                ScaledBlock scaled = element as ScaledBlock;
                if (scaled == null)
                {
                    return false;
                }

                // The new scale applies to documents started after this chunk, not to the one just
                // returned.
                this.scale = scaled.GetScale();
                byte[] payload = scaled.GetPayload();
                // A leading '+' or '-' marks relative values: payload "+2" gives true, "2" gives
                // false, and an empty payload gives false.
                this.isRelative = payload.Length != 0 && (payload[0] == '+' || payload[0] == '-');
                return document != null;

            case BlockKind.Flush:
                // Ends the current document without touching any setting, so the next Family chunk
                // reuses them.
                document = this.Current();
                this.SetCurrent(null);
                return document != null;

            default:
                return false;
        }
    }
}
