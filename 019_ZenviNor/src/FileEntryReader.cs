/*
 * Gives length and byte-range access to one path through an IFileProvider, opening a fresh read
 * stream for each call, so nothing stays open between calls. A missing provider, or a path the
 * provider reports as absent, makes TryReadLength return false and ReadBytes return -1.
 */
using System.IO;

internal sealed class FileEntryReader : IStreamDecoder
{
    private string path;

    private IFileProvider provider;

    internal FileEntryReader(string path, IFileProvider provider)
    {
        SetPath(path);
        SetProvider(provider);
    }

    protected string GetPath()
    {
        return path;
    }

    private void SetPath(string value)
    {
        path = value;
    }

    private IFileProvider GetProvider()
    {
        return provider;
    }

    private void SetProvider(IFileProvider value)
    {
        provider = value;
    }

    public bool TryReadLength(out long length)
    {
        length = 0L;
        if (GetProvider() == null)
        {
            return false;
        }

        if (!GetProvider().Exists(GetPath()))
        {
            return false;
        }

        using (Stream stream = GetProvider().OpenRead(GetPath()))
        {
            length = stream.Length;
        }

        return true;
    }

    public int ReadBytes(int offset, int count, out byte[] buffer)
    {
        // The buffer is allocated before any check, so every early -1 return still hands back an
        // array of count zero bytes.
        buffer = new byte[count];
        int num = -1;
        if (GetProvider() == null)
        {
            return num;
        }

        if (offset < 0)
        {
            return num;
        }

        if (!GetProvider().Exists(GetPath()))
        {
            return num;
        }

        using (Stream stream = GetProvider().OpenRead(GetPath()))
        {
            if (stream.Length < offset)
            {
                return num;
            }

            stream.Position = offset;
            // This is a single Read call. A short result trims the buffer to the bytes read: count
            // 10 with 4 bytes left returns 4 and a 4-byte array, while 0 bytes (offset at the end)
            // returns -1 with an empty array.
            num = stream.Read(buffer, 0, count);
            if (num == count)
            {
                return num;
            }

            if (num == 0)
            {
                buffer = new byte[0];
                return -1;
            }

            byte[] array = new byte[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = buffer[i];
            }

            buffer = array;
        }

        return num;
    }
}
