using System.IO;

internal sealed class PsdHeaderReader2 : FrameReader
{
    /// <summary>
    /// Reads the <see cref="PathRecord2"/> from the specified stream.
    /// </summary>
    /// <param name="frame">The frame to read into.</param>
    /// <param name="stream">The stream.</param>
    /// <returns><c>true</c> in case of success; <c>false</c> otherwise.</returns>
    internal override bool TryReadFrame(ref FileCacheKey frame, Stream stream)
    {
        // This is the record start, taken as 8 bytes before the current position. It is passed to
        // every child reader.
        var elsz = stream.Position - 8;
        var reader = new BinaryReader ( stream );

        var v = new PathRecord2 ( frame );

        v.SetHeader ( ( GridBox ) new QuadIntReader ( ).ReadEntity ( reader ) );
        v.SetFormat ( ( GraphicsMode ) reader.ReadUInt32 ( ) );
        v.SetWidth ( reader.ReadSingle ( ) );
        v.SetHeight ( reader.ReadSingle ( ) );
        v.SetFlags ( reader.ReadUInt32 ( ) );
        
        // The count read into the flags is checked against the bytes remaining before the array is
        // allocated. This rejects counts that cannot fit in the stream without reading any
        // children.
        if ( v.GetFlags ( ) > stream.Length - stream.Position )
            return false;

        var rls = new TextRecord2 [ ( int ) v.GetFlags ( ) ];

        // Children are read in sequence from the same reader, so the order must match the stream
        // layout.
        for (var i = 0; i < rls.Length; i++)
            rls [ i ] = ( TextRecord2 ) new ChildRecordReader ( elsz, true ).ReadEntity ( reader );

        v.SetItems ( rls );

        frame = v;

        return true;
    }
}
