/// <summary>
/// Static Java-style helpers: unsigned right shifts done by casting to the unsigned type and back
/// (-8 shifted by 1 gives 0xFFFFFFF8 &gt;&gt; 1 = 2147483644), a reader that copies chars into
/// bytes keeping only each char's low 8 bits, and UTF-8 conversion.
/// </summary>
[LabelAttribute2("Using java zip instead.")]internal sealed class ByteTextConverter
{
    public static int UnsignedShiftRight(int value,int shift)
    {
        return(int)((uint)value>>shift);
    }

    public static long UnsignedShiftRight(long value,int shift)
    {
        return(long)((ulong)value>>shift);
    }

    public static int ReadBytes(System.IO.TextReader reader,byte[] buffer,int offset,int count)
    {
        if(buffer.Length==0)
        {
            return 0;
        }

        char[] chars=new char[buffer.Length];
        int read=reader.Read(chars,offset,count);
        if(read==0)
        {
            // End of input gives -1, which keeps it apart from the 0 returned for an empty buffer.
            return-1;
        }

        for(int i=offset;i<offset+read;i++)
        {
            buffer[i]=(byte)chars[i];
        }

        return read;
    }

    internal static byte[] GetUtf8Bytes(string text)
    {
        return System.Text.Encoding.UTF8.GetBytes(text);
    }

    internal static char[] GetUtf8Chars(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetChars(bytes);
    }
}
