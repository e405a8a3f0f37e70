/*
 * ToStream runs the subclass's WriteTo into a new memory stream and returns that stream without
 * seeking back.
 */
using System;
using System.IO;

[Serializable]
internal abstract class StreamWritable
{
    [Portable(true)]
    internal abstract void WriteTo(CadBinaryWriter2 destination);

    internal MemoryStream ToStream()
    {
        var stream = new MemoryStream();
        var proxy = new CadBinaryWriter2(stream);
        WriteTo(proxy);

        return stream;
    }
}
