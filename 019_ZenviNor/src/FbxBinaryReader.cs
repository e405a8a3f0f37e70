#region Usings

using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.Fbx;

#endregion

/// <summary>
/// Reads binary scene files as a list of top-level nodes, recording each property's stream position
/// and skipping its bytes.
/// </summary>
internal sealed class FbxBinaryReader : IFbxReader
{
    #region Fields

    private readonly BinaryStreamReader7 reader;
    private static readonly byte[] headerBytes = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923361642));
    #endregion

    #region C-tors

    public FbxBinaryReader(Stream stream)
    {
        this.reader = new BinaryStreamReader7(stream);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Validates the header.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <returns>True if is FBX, False if otherwise</returns>
    public bool ValidateHeader(out FbxVersion version)
    {
        version = FbxVersion.Unknown;
        // The header is compared against the buffer before anything is consumed, so a mismatch
        // leaves the version as Unknown.
        this.reader.EnsureBytes(headerBytes.Length, true);
        if (!CompareBytes(this.reader.GetBuffer(), headerBytes, headerBytes.Length))
            return false;

        // The four bytes after the header are taken as the version number.
        version = (FbxVersion)this.reader.ReadInt();
        return true;
    }

    /// <summary>
    /// Reads the nodes.
    /// </summary>
    /// <param name="nodes">The nodes.</param>
    /// <param name="version">The version.</param>
    /// <exception cref="ZenviNor.FileFormats.Fbx.FbxImageException">Invalid data after header.</exception>
    public void ReadContents(out Dictionary<string, TreeNode7> nodes, out FbxVersion version)
    {
        if (!this.ValidateHeader(out version))
            throw new FbxImageException(ResourceStrings2.GetString(-923362325));
        nodes = new Dictionary<string, TreeNode7>();
        TreeNode7 node;
        while (this.ReadNode(version, out node))
            nodes.Add(node.name, node);
    }

    #endregion

    #region Private methods
    /// <summary>
    /// Checks the FBX byte check string.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="check">The check.</param>
    /// <param name="length">The length.</param>
    /// <returns>True if byte check values are the same, False otherwise</returns>
    private static bool CompareBytes(byte[] source, byte[] check, int length)
    {
        // A buffer shorter than the requested length never matches.
        if (source.Length < length || check.Length < length)
            return false;

        for (int i = 0; i < length; i++)
        {
            if (source[i] != check[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Processes the property without value.
    /// </summary>
    /// <returns>The property location within the root structure.</returns>
    /// <exception cref="ZenviNor.FileFormats.Fbx.FbxImageException"></exception>
    private FbxPropertyReader SkipProperty()
    {
        // Only the position is recorded; the value is skipped so it can be read later from that
        // offset.
        FbxPropertyReader loc = new FbxPropertyReader(reader.GetStream().Position);
        char typeCode = reader.ReadChar();
        long advanceBytes = 0;

        switch (typeCode)
        {
            case 'Y': //INT16 
                advanceBytes = 2;
                break;
            case 'C': // Boolean encoded as a single byte: 
                advanceBytes = 1;
                break;
            case 'I': // INT32
            case 'F':
                advanceBytes = 4;
                break;
            case 'D': // Also known as DOUBLE
            case 'L':
                advanceBytes = 8;
                break;
            case 'R':
            case 'S': // String: a char array of length Length. Note: these are NOT NULL-terminated, since they can contain NULLs themselves!
                // Length-prefixed raw data and strings: the four-byte prefix gives the byte count
                // to skip.
                advanceBytes = reader.ReadInt();
                break;
            case 'b': // Bit representation
            case 'c':
            case 'f':
            case 'i':
            case 'd':
            case 'l':
                //UInt32 ArrayLength
                //UInt32 Encoding Encoding 0 is uncompressed, 1 is compressed with zlib/deflate.
                //UInt32 CompressedLength Length of the compressed data, in bytes. (i.e. len(Contents))
                //Binary data
                //The data array is specified just like a plain array
                int arrayLength = reader.ReadInt();
                int encoding = reader.ReadInt();
                int compressedLength = reader.ReadInt();
                int typeSize = 0;

                //uncompressed
                if (encoding == 0)
                {
                    switch (typeCode)
                    {
                        case 'b': // Bit representation Bool
                        case 'c':
                            typeSize = 1;
                            break;
                        case 'f':
                        case 'i':
                            typeSize = sizeof(int);
                            break;
                        case 'd':
                        case 'l':
                            typeSize = sizeof(long);
                            break;
                    }

                    // Uncompressed arrays take element size times count, e.g. 'd' with 10 elements
                    // skips 80 bytes.
                    advanceBytes = typeSize * arrayLength;
                }
                //compressed
                else if (encoding == 1)
                    advanceBytes = compressedLength;
                else
                    throw new FbxImageException(ResourceStrings2.GetString(-923361867));

                break;

            default:
                throw new FbxImageException(string.Format(ResourceStrings2.GetString(-923361613), typeCode));
        }

        reader.GetStream().Seek(advanceBytes, SeekOrigin.Current);
        return loc;
    }

    /// <summary>
    /// Processes the node.
    /// </summary>
    /// <param name="version">The version.</param>
    /// <param name="node">The node.</param>
    /// <returns></returns>
    private bool ReadNode(FbxVersion version, out TreeNode7 node)
    {
        // Builds one top-level node without recursion; an explicit stack holds the nodes whose
        // children are still being read.
        node = null;
        Stack<TreeNode7> parents = new Stack<TreeNode7>();
        while (true)
        {
            TreeNode7 current;
            bool hasChildren;
            if (!this.ReadNodeRecord(version, out current, out hasChildren))
            {
                // An end record with no open parent marks the end of the top-level list.
                if (parents.Count == 0)
                    return false;

                TreeNode7 finished = parents.Pop();
                if (parents.Count == 0)
                {
                    node = finished;
                    return true;
                }

                // A finished nested node is attached to its parent only once its own end record is
                // read.
                parents.Peek().children.Add(finished);
                continue;
            }

            if (hasChildren)
            {
                parents.Push(current);
                continue;
            }

            if (parents.Count == 0)
            {
                node = current;
                return true;
            }

            parents.Peek().children.Add(current);
        }
    }

    private bool ReadNodeRecord(FbxVersion version, out TreeNode7 node, out bool hasChildren)
    {
        node = null;
        hasChildren = false;
        // From version 7500 on, the offset, count and list length fields are eight bytes each
        // instead of four.
        long endOffset = (int)version >= 7500 ? this.reader.ReadLong() : this.reader.ReadInt();
        long propertyCount = (int)version >= 7500 ? this.reader.ReadLong() : this.reader.ReadInt();
        if ((int)version >= 7500)
            this.reader.ReadLong();
        else
            this.reader.ReadInt();

        byte nameLength = this.reader.ReadRequiredByte();
        string name = this.reader.ReadNullTerminatedString(nameLength);

        // A zero end offset is the null record that closes a child list; the name is still read so
        // the stream stays aligned.
        if (endOffset == 0)
            return false;

        Stream stream = this.reader.GetStream();
        // Rejects counts that cannot fit in the remaining bytes before allocating the property
        // array.
        if (propertyCount < 0 || propertyCount > stream.Length - stream.Position)
            throw new FbxImageException(ResourceStrings2.GetString(-923362325));

        FbxPropertyArray properties = new FbxPropertyArray(this.reader, (int)propertyCount, version);
        for (int i = 0; i < (int)propertyCount; i++)
            properties.SetItem(i, this.SkipProperty());

        node = new TreeNode7(name, properties);

        // Bytes left before the end offset after the properties means nested child records follow.
        hasChildren = endOffset - this.reader.GetStream().Position > 0;

        return true;
    }
    #endregion
}
