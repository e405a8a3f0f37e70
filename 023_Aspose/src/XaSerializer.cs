#region XaSerializer
internal sealed class XaSerializer : RecordWriter4
{
    #region XaSerializer
    public XaSerializer()
    {
    }

    #endregion

    #region Write
    /// <summary>
    /// Writes the header record to the binary stream.
    /// </summary>
    /// <param name="writer">
    /// BinaryWriter
    /// </param>
    /// <param name="instance">
    /// The record to write.
    /// </param>
    internal override void Write(System.IO.BinaryWriter writer, Record2 instance)
    {
        // The cast throws InvalidCastException for any record that is not a PacketHeader; null
        // passes the cast and fails on the first field read.
        PacketHeader o = (PacketHeader)instance;
        // Field order here fixes the stream layout, so any reader must consume the fields in this
        // same order.
        writer.Write(o.d());
        writer.Write(o.v());
        writer.Write(o.c());
        writer.Write(o.t());
        new CountedArrayWriter().jUFiFd(writer, o.kml());
    }
    #endregion
}
#endregion
