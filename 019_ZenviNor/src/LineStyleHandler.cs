/*
 * Casts the header to EmfPlusCommentRecord and writes its comment data to the stream through a new
 * BinaryWriter.
 */
using System.IO;

internal sealed class LineStyleHandler : ValueSerializer3
{
    internal override void Write2(PacketHeader3 a, System.IO.Stream b)
    {
        EmfPlusCommentRecord c = (EmfPlusCommentRecord)a;
        new System.IO.BinaryWriter(b).Write(c.GetCommentData());
    }
}
