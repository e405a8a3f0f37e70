/*
 * Holds one ElementHolder2 source and turns it into a single GraphicsStateOp. WriteValue accepts
 * only holders whose payload is PrintCommand.TxMode. AsList returns null while no source is set.
 * WriteMarker writes the source followed by marker byte 124, the same value GetName formats as
 * hex.
 */
using System.Collections.Generic;

internal sealed class TransformOperation : RecordBase4
{
    private ElementHolder2 source;

    public override IList<IBinaryRecord> AsList()
    {
        if (source != null)
        {
            int value = GetInt(source);
            GraphicsStateOp operation = new GraphicsStateOp();
            // A source value of 1 maps to argument 0, and any other value, including 0, maps to 1.
            if (value == 1)
            {
                operation.__n5dd9e03c5b8530c547820191(0);
            }
            else
            {
                operation.__n5dd9e03c5b8530c547820191(1);
            }
            return new List<IBinaryRecord>
            {
                operation
            };
        }
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ToHexString(124);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        WriteObject(source, writer);
        writer.WriteByte(124);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        // Holders with another payload are ignored, and any previously stored source is kept.
        if (holder.GetPayload() == PrintCommand.TxMode)
        {
            source = holder;
        }
    }

    public ElementHolder2 GetSource()
    {
        return source;
    }

    public void SetSource(ElementHolder2 value)
    {
        source = value;
    }
}
