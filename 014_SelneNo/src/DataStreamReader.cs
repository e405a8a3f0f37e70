/*
 * Feeds bytes from the first wrapped stream into a PixelDecoder until the requested amount is
 * counted or the stream ends. Read applies the decoder's pixel format to the underlying
 * PixelDataStream once, on the first call, before any bytes are decoded.
 */
using System;

internal sealed class DataStreamReader : ArrayBackedBase<StreamWrapper>
{
    private bool pixelFormatApplied;

    public DataStreamReader(bool flag, object[] items, PixelDecoder decoder)
      : base(flag, items, decoder)
    {
    }

    public static int ReadFromStream(StreamWrapper record, PixelDecoder decoder, int length)
    {
        if (record == null)
            throw new ArgumentNullException(StringTable.GetString(1522703407));
        if (decoder == null || decoder.GetBuffer() == null)
            throw new ArgumentNullException(StringTable.GetString(1522695101));
        PdfLexer lexer = record.GetSource();
        int num1 = 0;
        // The counter grows by what WriteSample returns, not by the number of bytes read. At end
        // of stream the count so far is returned, and otherwise the result is exactly length.
        while (num1 < length)
        {
            int num2 = lexer.ReadByte();
            if (num2 == -1)
                return num1;
            num1 += decoder.WriteSample((byte) num2);
        }
        return length;
    }

    public override int Read(int length)
    {
        StreamWrapper wrapper = this.GetItems()[0];
        // The flag is set even when the object is not a PixelDataStream, so the lookup is tried
        // only once per reader.
        if (!this.pixelFormatApplied)
        {
            PixelDataStream dataStream = wrapper.GetSource().IKxLZx9jVCpQSII5rPlvVm0yzpM() as PixelDataStream;
            if (dataStream != null)
                dataStream.SetPixelFormat(this.GetMesh().GetPixelFormat());
            this.pixelFormatApplied = true;
        }
        return DataStreamReader.ReadFromStream(wrapper, this.GetMesh(), length);
    }
}
