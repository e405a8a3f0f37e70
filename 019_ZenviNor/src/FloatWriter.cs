using System;
using System.IO;

internal sealed class FloatWriter : ValueSerializer3
{
    /// <summary>
    /// Writes the <see cref="PacketHeader3"/> into the specified stream.
    /// </summary>
    /// <param name="top">The serialized object.</param>
    /// <param name="stream">The stream to write the data to.</param>
    internal override void Write2 ( PacketHeader3 top, Stream stream )
    {
        var op = ( WorldRotation ) top;

        var bwr = new BinaryWriter ( stream );

        // The angle is written as a 4-byte single, so any double precision is lost.
        bwr.Write ( ( Single ) op.RotationAngle ( ) );
    }
}
