/*
 * Validates arguments, then delegates reading and writing a byte buffer in sub-blocks to
 * GifIoHelper. A null container, buffer or stream throws ArgumentNullException before any I/O.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class StreamBytesConverter : IByteStreamer
{
    #region Methods
    public byte[] ReadBytes(StreamContainer binaryStreamContainer)
    {
        if (binaryStreamContainer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684140));
        }

        return GifIoHelper.ReadSubBlocks(binaryStreamContainer);
    }

    public void WriteBytes(byte[] bytesBuff, Stream stream)
    {
        if (bytesBuff == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684135));
        }

        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684178));
        }

        GifIoHelper.WriteSubBlocks(bytesBuff, stream);
    }
    #endregion
}
