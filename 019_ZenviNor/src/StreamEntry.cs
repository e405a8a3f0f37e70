/*
 * Reads one named entry out of an IResourceArchive on demand. Every read checks that the archive
 * is set and holds the entry, then opens a new stream and disposes it before returning, so no
 * stream or position survives between calls. TryReadLength reports the entry's size, and the other
 * public method copies a range of bytes.
 */
using System.IO;

internal sealed class StreamEntry : IDecoder
{
    private string entryPath;
    private IResourceArchive archive;
    internal StreamEntry(string m_ShxPath, IResourceArchive fonts)
    {
        this.SetPath(m_ShxPath);
        this.SetArchive(fonts);
    }

    protected string GetPath()
    {
        return this.entryPath;
    }

    private void SetPath(string value)
    {
        this.entryPath = value;
    }

    private IResourceArchive GetArchive()
    {
        return this.archive;
    }

    private void SetArchive(IResourceArchive value)
    {
        this.archive = value;
    }

    public bool TryReadLength(out long length)
    {
        length = 0L;
        if (this.GetArchive() == null)
        {
            return false;
        }
        if (!this.GetArchive().HasEntry(this.GetPath()))
        {
            return false;
        }
        using (Stream stream = this.GetArchive().OpenEntry(this.GetPath()))
        {
            length = stream.Length;
        }
        return true;
    }

    /// <summary>
    /// Returns -1 in five cases: the archive is unset, offset is negative, the entry is missing,
    /// offset lies past the end, or nothing is read. In the first four, data is still a zeroed
    /// array of count bytes. Otherwise it returns the number of bytes read, and data holds exactly
    /// that many.
    /// </summary>
    public int __n003810c85e413eedabd15f35(int offset, int count, out byte[] data)
    {
        data = new byte[count];
        int num = -1;
        if (this.GetArchive() == null)
        {
            return num;
        }
        if (offset < 0)
        {
            return num;
        }
        if (!this.GetArchive().HasEntry(this.GetPath()))
        {
            return num;
        }
        using (Stream stream = this.GetArchive().OpenEntry(this.GetPath()))
        {
            // An offset equal to the length passes this check; the Read that follows returns 0,
            // and the method reports -1 with an empty array.
            if (stream.Length < (long)offset)
            {
                return num;
            }
            stream.Position = (long)offset;
            // A single Read call is made, and a short result is trimmed rather than read again.
            // For example, a 10-byte entry with offset 8 and count 4 reads 2, and data becomes
            // those 2 bytes.
            num = stream.Read(data, 0, count);
            if (num == count)
            {
                return num;
            }
            if (num == 0)
            {
                data = new byte[0];
                return -1;
            }
            byte[] array = new byte[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = data[i];
            }
            data = array;
        }
        return num;
    }
}
