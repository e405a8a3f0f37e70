/*
 * Write2 writes nothing, leaving both the stream and the data untouched.
 */
using System.IO;

internal sealed class NullWriter2 : ValueSerializer3
{
    #region Overrides
    internal override void Write2(PacketHeader3 innerData, Stream fileStream)
    {
    }
    #endregion
}
