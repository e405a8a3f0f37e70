using System.IO;

internal sealed class BinaryWriterB : EntityWriter4
{
    /// <summary>
    /// Writes the <see cref="ShapeRecord5"/> into the specified stream.
    /// </summary>
    /// <param name="stmSrc">The serialized object.</param>
    /// <param name="stream">The stream to write the data to.</param>
    /// <returns><c>true</c> in case of success; <c>false</c> otherwise.</returns>
    internal override bool WriteContent ( ShapeRecord5 stmSrc, Stream stream )
    {
        // The cast throws if the record is not an ItemHolder.
        var src = ( ItemHolder ) stmSrc;

        var writer = new BinaryWriter ( stream );

        // All of the payload serialization is delegated to the geometry writer. The writer is not
        // flushed here.
        new GeometryRecordWriter ( ).WriteTo ( writer, src.GetItem ( ) );

        return true;
    }
}
