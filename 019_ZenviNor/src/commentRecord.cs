/*
 * WriteValue keeps an incoming element only when its payload is CommentData. WriteMarker writes
 * that element and then the code byte 71, which GetName reports in hex.
 */
using System.Collections.Generic;

internal sealed class CommentRecord : RecordBase4
{
    private ElementHolder2 comment;

    public override IList<IBinaryRecord> AsList()
    {
        return null;
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(71);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(this.comment, writer);
        writer.WriteByte(71);
    }

    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.CommentData)
        {
            this.comment = value;
        }
    }

    public ElementHolder2 GetComment()
    {
        return this.comment;
    }

    public void SetComment(ElementHolder2 value)
    {
        this.comment = value;
    }
}
