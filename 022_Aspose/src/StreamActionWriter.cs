/*
 * Image context holding a GDI+ size and a callback that takes a Stream, both fixed at
 * construction. The channel source goes to ImageContextBase.
 */
using System;
using System.Drawing;
using System.IO;

#pragma warning disable 108

internal sealed class StreamActionWriter : ImageContextBase
{
    readonly Size size;
    readonly System.Action<Stream> writeAction;

    public StreamActionWriter(System.Drawing.Size imageSize, System.Action<System.IO.Stream> action, ChannelSource source) : base(source)
    {
        size = imageSize;
        writeAction = action;
    }
}

#pragma warning restore 108
