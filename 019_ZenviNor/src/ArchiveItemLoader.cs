/*
 * Reads an archive of font resources from a stream. It checks an eight-byte UTF-16LE signature,
 * skips a float and reads an entry count. For each entry it reads an offset, positions a separate
 * stream object from the source at that offset and hands it to TrueTypeFontReader, collecting
 * every returned entry into one flat array. FormatError escapes unchanged, while any other failure
 * becomes a LoadException that carries the original as its inner exception. IsValidSignature
 * offers a pre-check on raw bytes.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class ArchiveItemLoader : IChildProvider2
{
    private readonly StreamSourceBase stream;

    private readonly string fileName;

    public ArchiveItemLoader(StreamSourceBase source, string name)
    {
        stream = source;
        fileName = name;
    }

    /// <summary>
    /// Opens the named file through FileStreamSource3 and also passes the name on to each child
    /// reader.
    /// </summary>
    public ArchiveItemLoader(string name)
    {
        stream = new FileStreamSource3(name);
        fileName = name;
    }

    public ResourceEntry2[] GetChildren()
    {
        ArrayList items;
        ResourceEntry2[] entries;
        try
        {
            items = new ArrayList();
            BinaryStreamReader3 reader = new BinaryStreamReader3(stream);
            try
            {
                // Eight UTF-16LE bytes give four characters, and the comparison ignores case,
                // unlike IsValidSignature.
                if (string.Compare(reader.ReadString(8, "utf-16le"), "ASEE", ignoreCase: true) != 0)
                {
                    throw new LoadException(ResourceStrings2.GetString(-923710608));
                }
                // The float is read only to move past it.
                reader.ReadFloat();
                uint count = reader.ReadUInt32();
                for (uint index = 0; index < count; index++)
                {
                    uint offset = reader.ReadUInt32();
                    StreamSourceBase childStream = (StreamSourceBase)stream.ReadObject();
                    childStream.SetPosition(offset);
                    ResourceEntry2[] children = new TrueTypeFontReader(childStream, fileName).GetChildren();
                    for (int childIndex = 0; childIndex < children.Length; childIndex++)
                    {
                        ResourceEntry2 value = children[childIndex];
                        items.Add(value);
                    }
                }
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
            entries = (ResourceEntry2[])items.ToArray(typeof(ResourceEntry2));
        }
        catch (FormatError)
        {
            throw;
        }
        catch (Exception innerException)
        {
            throw new LoadException(ResourceStrings2.GetString(-923718233), innerException);
        }
        return entries;
    }

    /// <summary>
    /// Returns false for null data or for fewer than eight bytes.
    /// </summary>
    public static bool IsValidSignature(byte[] data)
    {
        if (data != null && data.Length >= 8)
        {
            return Encoding.GetEncoding("utf-16le").GetString(data, 0, 8) == "ASEE";
        }
        return false;
    }
}
