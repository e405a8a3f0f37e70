/*
 * Record tied to marker byte 191 that writes no value. Its name is the hex form of 191, and
 * WriteMarker emits just that byte.
 */
using System;
using System.Collections.Generic;
internal sealed class ComponentHost : RecordBase4
{
    protected internal override void WriteValue(ElementHolder2 holder)
    {
    }

    public override IList<IBinaryRecord> AsList()
    {
        // Lists three freshly built records followed by this instance, in that order.
        List<IBinaryRecord> val = new List<IBinaryRecord>();
        val.Add((IBinaryRecord)(object)new KeywordElementHandler());
        val.Add((IBinaryRecord)(object)new ClosePathRecord());
        val.Add((IBinaryRecord)(object)new KeywordedStyle());
        val.Add((IBinaryRecord)(object)this);
        return val;
    }

    public override void Accept(IDocumentState state)
    {
        // Prints a resource message, then empties the state. The state must also be an
        // IRecordBuffer, or the cast throws InvalidCastException.
        Console.Out.WriteLine(ResourceStrings2.GetString(-922803643));
        ((IRecordBuffer)(object)state).Clear();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return RecordBase4.ToHexString(191);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        writer.WriteByte(191);
    }
}
