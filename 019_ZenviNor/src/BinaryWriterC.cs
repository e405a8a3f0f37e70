using System;
using System.IO;

internal sealed class BinaryWriterC : EntityWriter4
{
    /// <summary>
    /// Writes the <see cref="ShapeRecord5"/> into the specified stream.
    /// </summary>
    /// <param name="stmSrc">The serialized object.</param>
    /// <param name="stream">The stream to write the data to.</param>
    /// <returns><c>true</c> in case of success; <c>false</c> otherwise.</returns>
    internal override bool WriteContent ( ShapeRecord5 stmSrc, Stream stream )
    {
        var src = ( ObjectRecord7 ) stmSrc;

        var writer = new BinaryWriter ( stream );

        // The pen is narrowed to 16 bits, so values above 65535 wrap. It is written before the
        // offset.
        writer.Write ( ( UInt16 ) src.GetPen ( ) );
        writer.Write ( src.GetOffset18 ( ) );

        return true;
    }
}
