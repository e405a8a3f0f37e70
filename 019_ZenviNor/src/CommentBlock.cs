/*
 * Models a block made of an 8-byte ASCII name, 3 version bytes and a payload, and serializes it.
 * Each setter fixes its field's size by truncating or zero-padding and marks the block ready.
 * SetPayload and WriteTo both compare the name and version bytes against resource strings, so the
 * name and version must be set before the payload for those checks to apply. SetLinkIndex can
 * replace the payload with a 4-byte record that holds an index, and GetLinkIndex decodes it.
 */
using System;
using System.Text;

/// <summary>
/// Application extension block with an identifier, an authentication code and data.
/// </summary>
internal sealed class CommentBlock : ReadableLoaderBase
{
    /// <summary>
    /// IsExtended compares the name with this tag and the version bytes with this signature.
    /// </summary>
    internal static string ExtendedNameTag = ResourceStrings2.GetString(-923688560);
    internal static string ExtendedSignature = ResourceStrings2.GetString(-923688607);

    /// <summary>
    /// GetLinkIndex returns this when the block is not extended or the payload is shorter than 4
    /// bytes.
    /// </summary>
    internal static int DefaultIndex = 1;

    /// <summary>
    /// Holds exactly 3 bytes whatever length SetVersionBytes receives.
    /// </summary>
    private readonly byte[] extension = new byte[3];

    private readonly byte[] company = new byte[8];
    /// <summary>
    /// SetPayload may swap in a longer copy of this payload, and SetLinkIndex may replace it
    /// entirely.
    /// </summary>
    private byte[] buffer;

    public CommentBlock()
    { }

    /// <summary>
    /// The order matters: SetPayload checks the name and version bytes, so those go first.
    /// SetReady(false) then undoes the true that each setter leaves.
    /// </summary>
    public CommentBlock(string name, byte[] versionBytes, byte[] payload)
    {
        this.SetName(name);
        this.SetVersionBytes(versionBytes);
        this.SetPayload(payload);
        this.SetReady(false);
    }

    /// <summary>
    /// Gets the link index.
    /// </summary>
    internal int GetLinkIndex()
    {
        if (IsExtended(this) && this.buffer != null && this.buffer.Length >= 4)
        {
            // Reads the ushort at bytes 2 and 3 and decodes it with AdjustIndex: a stored 5
            // returns 6, and a stored 0 returns 0.
            ushort code = AdjustIndex(
                BitConverter.ToUInt16(this.buffer, 2), false);
            return code;
        }

        return DefaultIndex;
    }

    /// <summary>
    /// Sets the link index.
    /// </summary>
    /// <param name="code">The code.</param>
    internal void SetLinkIndex(int code)
    {
        // Negative codes and non-extended blocks leave the payload untouched. Otherwise the
        // payload becomes 0x03, 0x01 and the two bytes of the encoded index; SetLinkIndex(3)
        // stores 2, which GetLinkIndex reads back as 3.
        if (IsExtended(this) && code >= 0)
        {
            byte[] bytes = BitConverter.GetBytes(AdjustIndex((ushort)code, true));
            byte[] bufferData = new byte[] { 0x03, 0x01, bytes[0], bytes[1] };
            this.buffer = bufferData;
        }
    }

    public byte[] GetVersionBytes()
    {
        // Returns the internal array itself, so writes to it change this block directly.
        return this.extension;
    }

    /// <param name="value">The value.</param>
    public void SetVersionBytes(byte[] value)
    {
        // Null clears all three bytes, a longer array is cut to 3, and a shorter one is
        // zero-padded; the bytes 'A','B' become 'A','B',0.
        if (value == null)
        {
            System.Array.Clear(this.extension, 0, 3);
        }
        else
        {
            System.Array.Copy(value, 0, this.extension, 0, Math.Min(value.Length, 3));
            if (value.Length < 3)
            {
                System.Array.Clear(this.extension, value.Length, 3 - value.Length);
            }
        }

        this.SetReady(true);
    }

    public string GetName()
    {
        // Trailing zero bytes from padding are trimmed so a short name reads back unchanged.
        return System.Text.Encoding.ASCII.GetString(this.company, 0, 8).TrimEnd('\0');
    }

    /// <param name="value">The value.</param>
    public void SetName(string value)
    {
        if (value == null)
        {
            System.Array.Clear(this.company, 0, 8);
        }
        else
        {
            var bytes = Encoding.ASCII.GetBytes(value);
            // Names longer than 8 ASCII bytes are cut to 8, and shorter ones are zero-padded.
            System.Array.Copy(bytes, 0, this.company, 0, Math.Min(bytes.Length, 8));
            if (bytes.Length < 8)
            {
                System.Array.Clear(this.company, bytes.Length, 8 - bytes.Length);
            }
        }

        this.SetReady(true);
    }

    public byte[] GetPayload()
    {
        return this.buffer;
    }

    /// <param name="value">The value.</param>
    public void SetPayload(byte[] value)
    {
        // Passing the array already held does nothing, not even SetReady; null is stored and ends
        // the method.
        if (!ReferenceEquals(this.buffer, value))
        {
            this.buffer = value;
            this.SetReady(true);
            if (this.buffer == null)
            {
                return;
            }

            byte[] signature = System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923693821));

            // For one specific name and version, the payload must end in the 257-byte trailer 1,
            // 255, 254, …, 1, 0. The loop checks it backwards from the last byte.
            if (this.GetName() == ResourceStrings2.GetString(-923693815))
            {
                if (this.GetVersionBytes().Length == 3
                    && this.GetVersionBytes()[0] == signature[0]
                    && this.GetVersionBytes()[1] == signature[1]
                    && this.GetVersionBytes()[2] == signature[2])
                {
                    bool check = this.buffer.Length >= 257;
                    if (check)
                    {
                        int k = 0;
                        int s = this.buffer.Length - 1;
                        for (; k < 256; k++)
                        {
                            if (this.buffer[s] != k)
                            {
                                check = false;
                                break;
                            }

                            s--;
                        }

                        if (check && this.buffer[s] != 1)
                        {
                            check = false;
                        }
                    }

                    // A missing trailer is appended to a copy, so a 10-byte payload becomes 267
                    // bytes. Calling again with that result finds the trailer and appends nothing.
                    if (!check)
                    {
                        byte[] bytes = new byte[this.buffer.Length + 257];
                        System.Array.Copy(this.buffer, 0, bytes, 0, this.buffer.Length);

                        int z = this.buffer.Length;
                        bytes[z++] = 1;
                        for (byte data = 255; data > 0; data--)
                        {
                            bytes[z++] = data; // 255..1
                        }

                        bytes[z] = 0; // terminating NULL

                        this.buffer = bytes;
                    }
                }
            }
        }
    }

    internal static bool IsExtended(CommentBlock block)
    {
        byte[] nArray = System.Text.Encoding.ASCII.GetBytes(ExtendedSignature);
        // The check also requires the signature to be exactly 3 characters long before comparing
        // its first three ASCII bytes.
        if (block.GetName() == ExtendedNameTag)
        {
            if (block.GetVersionBytes().Length == ExtendedSignature.Length
                && block.GetVersionBytes()[0] == nArray[0]
                && block.GetVersionBytes()[1] == nArray[1]
                && block.GetVersionBytes()[2] == nArray[2])
            {
                return true;
            }
        }

        return false;
    }

    internal static ushort AdjustIndex(ushort value, bool encode)
    {
        // Encoding subtracts 1 from values of 2 or more, and decoding adds 1 to values of 1 or
        // more; 0 is unchanged both ways.
        if (value >= 2 || (value == 1 && !encode))
        {
            return (ushort)(encode ? value - 1 : value + 1);
        }

        return value;
    }

    /// <inheritdoc/>
    public override void WriteTo(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923688585));
        }
        else
        {
            // The three leading bytes 33, 0xFF and 11 are written before the 8 name bytes and 3
            // version bytes.
            stream.WriteByte(33);
            stream.WriteByte(0xFF);
            stream.WriteByte(11);

            stream.Write(this.company, 0, 8);
            stream.Write(this.extension, 0, 3);

            byte[] nArray = System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923693821));

            // The default is Raw, and the same name and version pair that SetPayload checks
            // selects Padded. The extended test comes last, so Looping wins if both match.
            BufferKind type = BufferKind.Raw;
            if (this.GetName() == ResourceStrings2.GetString(-923693815))
            {
                if (this.extension.Length == 3
                    && this.extension[0] == nArray[0]
                    && this.extension[1] == nArray[1]
                    && this.extension[2] == nArray[2])
                {
                    type = BufferKind.Padded;
                }
            }

            if (IsExtended(this))
            {
                type = BufferKind.Looping;
            }

            CodecFactory2.CreateCodec(type).__ne98c7127f8e1a0ee90923f40(this.buffer, stream);
        }
    }
}
