/*
 * Reads and writes an attribute definition's optional multi-line text, signalled by a leading type
 * byte. A value of 1 means there is no text, and only the base fields follow. Any other value
 * means an MText block comes before the base fields, followed by a trailing payload or end marker.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AttDefMTextWriter : AttributeDefinitionRecord
{
    protected override void ReadPreviousDwgData510()
    {
        byte defType = ReadByteValue();

        if (defType == 1)
        {
            base.ReadPreviousDwgData510();
            return;
        }

        var entity = GetAttDef();
        var mtext = new CadMText();

        entity.MultiText = mtext;

        MTextRecord.ReadMText(mtext, this);
        MTextRecord.SkipPayload(this);

        base.ReadPreviousDwgData510();
    }

    protected override void WriteValues(BitWriter5 writer)
    {
        // A present MultiText is always written as 4, but reading accepts any value other than 1.
        var defType = GetAttDef().MultiText == null ? 1 : 4;

        reader.WriteByte((byte)defType);

        if(defType == 1)
        {
            base.WriteValues(writer);
            return;
        }

        MTextRecord.WriteMText(writer, GetAttDef().MultiText, this);
        MTextRecord.WriteEndMarker(writer, this);

        base.WriteValues(writer);
    }
}
