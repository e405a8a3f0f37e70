/*
 * Serializes a record by casting the header to ContentRecord2 and passing the result of its esui
 * call to BoundsWriter2, through a BinaryWriter over the given stream.
 */
using System.IO;


internal sealed class BinaryStreamWriter2 : ValueSerializer3
{
    
    internal override void Write2(PacketHeader3 cadObject, System.IO.Stream stream)
    {
        ContentRecord2 cadWipeoutBase = ((ContentRecord2)(cadObject));
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        new BoundsWriter2().WriteTo(cadWipeoutBase.esui(), writer);
    }
}
