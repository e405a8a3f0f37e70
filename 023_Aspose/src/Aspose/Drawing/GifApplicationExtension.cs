/*
 * Holds a GIF application extension as three parts: an eight-byte application id, a three-byte
 * authentication code and a data block. It writes them in that order after the extension header
 * bytes. The id and code are kept in fixed arrays padded with zero bytes, and together they decide
 * how the block is treated. With the signature that Create uses, SetDataBlock appends a fixed
 * trailer. With the secondary signature, the first four block bytes hold an encoded loop count
 * that GetEnabled and SetLoopCount read and write. The setters for the id, the code and a changed
 * block each call SetEnabled(true).
 */
using System;
using System.IO;
using System.Text;
using Aspose.GlobalCS;
using Aspose.GlobalCS.Text;

namespace Aspose.Drawing
{
    [CategoryAttribute(CategoryKind.Extension)]
    internal sealed class GifApplicationExtension : SerializableNode
    {
        /// <summary>
        /// Null until set. SetDataBlock may replace it with a longer copy, and SetLoopCount may
        /// replace it with a new four-byte array.
        /// </summary>
        [ArrayPropertyAttribute]
        private byte[] dataBlock;

        [ArrayPropertyAttribute]
        private byte[] authCode = new byte[3];

        [ArrayPropertyAttribute]
        private byte[] appId = new byte[8];

        public GifApplicationExtension()
        {
        }

        /// <summary>
        /// The id and code are set before the block because SetDataBlock checks the signature to
        /// decide whether to append the trailer. The final SetEnabled(false) undoes the enabling
        /// done by the setters, so a new instance starts disabled.
        /// </summary>
        public GifApplicationExtension(string appId, byte[] authCode, byte[] dataBlock)
        {
            this.SetAppId(appId);
            this.SetAuthCode(authCode);
            this.SetDataBlock(dataBlock);
            base.SetEnabled(false);
        }

        internal GifApplicationExtension(string appId, string authCode, byte[] dataBlock) : this(appId, System.Text.Encoding.ASCII.GetBytes(authCode), dataBlock)
        {
        }

        internal int GetEnabled()
        {
            // Reads the 16-bit value at offsets 2-3 in the machine byte order, so the block needs
            // at least four bytes. Returns 1 when the signature differs or the block is missing or
            // shorter.
            if (IsSecondaryExtension(this) && this.dataBlock != null && this.dataBlock.Length >= 4)
            {
                // The stored value is decoded, so a stored 4 is returned as 5.
                return EncodeLoopCount(System.BitConverter.ToUInt16(this.dataBlock, 2), false);
            }
            return 1;
        }

        /// <summary>
        /// Negative counts and other signatures leave the block alone. Otherwise the whole block is
        /// replaced by four bytes: 3, 1 and the encoded count in machine byte order. Earlier
        /// contents are lost, counts above 65535 wrap in the ushort cast, and the node is not
        /// marked enabled.
        /// </summary>
        internal void SetLoopCount(int loopCount)
        {
            if (IsSecondaryExtension(this) && loopCount >= 0)
            {
                byte[] countBytes = System.BitConverter.GetBytes(EncodeLoopCount((ushort)loopCount, true));
                byte[] block = new byte[] { 3, 1, countBytes[0], countBytes[1] };
                this.dataBlock = block;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so writing into it changes the code without enabling
        /// the node.
        /// </summary>
        public byte[] GetAuthCode()
        {
            return authCode;
        }

        public void SetAuthCode(byte[] value)
        {
            if (value == null)
            {
                System.Array.Clear(authCode, 0, 3);
            }
            else
            {
                // Only the first three bytes are kept, and shorter input is padded with zero
                // bytes; for example, {65, 66} stores 65, 66, 0.
                System.Array.Copy(value, 0, authCode, 0, System.Math.Min(value.Length, 3));
                if (value.Length < 3)
                {
                    System.Array.Clear(authCode, value.Length, 3 - value.Length);
                }
            }
            base.SetEnabled(true);
        }

        public string GetAppId()
        {
            // Trailing zero bytes from padding are dropped, so an id set from a shorter string
            // reads back as that string.
            return System.Text.Encoding.ASCII.GetString(appId, 0, 8).TrimEnd(new char[1] { '\0' });
        }

        public void SetAppId(string value)
        {
            if (value == null)
            {
                System.Array.Clear(appId, 0, 8);
            }
            else
            {
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(value);
                // Ids longer than eight bytes are cut to eight.
                System.Array.Copy(bytes, 0, appId, 0, System.Math.Min(bytes.Length, 8));
                if (bytes.Length < 8)
                {
                    System.Array.Clear(appId, bytes.Length, 8 - bytes.Length);
                }
            }
            base.SetEnabled(true);
        }

        public byte[] GetDataBlock()
        {
            return this.dataBlock;
        }

        public void SetDataBlock(byte[] value)
        {
            // Passing the array already held does nothing, not even enabling the node.
            if (this.dataBlock != value)
            {
                this.dataBlock = value;
                base.SetEnabled(true);
                byte[] current = this.dataBlock;
                if (current == null)
                {
                    return;
                }
                if (IsNetscape20Extension(this))
                {
                    byte[] extended;
                    int position;
                    // An existing trailer is found by reading backwards from the end. The last 256
                    // bytes must run 0, 1, 2 up to 255 from the end, and the byte before them must
                    // be 1, so at least 257 bytes are needed.
                    bool hasTrailer = current.Length >= 257;
                    if (current.Length >= 257)
                    {
                        int expected = 0;
                        int index = current.Length - 1;
                        for (; expected < 256; expected++)
                        {
                            if (current[index] != expected)
                            {
                                hasTrailer = false;
                                break;
                            }
                            index--;
                        }
                        if (hasTrailer && current[index] != 1)
                        {
                            hasTrailer = false;
                        }
                    }
                    if (!hasTrailer)
                    {
                        // The trailer adds 257 bytes: 1, then 255 down to 1, then 0. For example,
                        // a 5-byte block becomes 262 bytes, and passing in a copy of that result
                        // finds the trailer and adds nothing.
                        extended = new byte[current.Length + 258 - 1];
                        System.Array.Copy(current, 0, extended, 0, current.Length);
                        position = current.Length;
                        extended[position++] = 1;
                        for (byte value2 = 255; value2 > 0; value2--)
                        {
                            extended[position++] = value2;
                        }
                        extended[position] = 0;
                        this.dataBlock = extended;
                    }
                }
            }
        }

        internal static GifApplicationExtension ParseFrom(ColorSpace source)
        {
            return Create(source.igc());
        }

        internal static GifApplicationExtension Create(byte[] dataBlock)
        {
            // Uses the same id and code texts that IsNetscape20Signature compares against, so a
            // non-null block passed here gets the trailer.
            return new GifApplicationExtension(ResourceStrings.GetString(-1405862033), ResourceStrings.GetString(-1405862018), dataBlock);
        }

        internal static bool IsNetscape20Extension(GifApplicationExtension extension)
        {
            return IsNetscape20Signature(extension.GetAppId(), extension.GetAuthCode());
        }

        internal static bool IsNetscape20Signature(string appId, byte[] authCode)
        {
            return MatchesSignature(appId, ResourceStrings.GetString(-1405862033), authCode, ResourceStrings.GetString(-1405862018));
        }

        internal static bool IsSecondaryExtension(GifApplicationExtension extension)
        {
            return MatchesSignature(extension.GetAppId(), ResourceStrings.GetString(-1405867863), extension.GetAuthCode(), ResourceStrings.GetString(-1405867848));
        }

        /// <summary>
        /// Encoding subtracts 1 from counts of 2 and up and keeps 0 and 1. Decoding adds 1 to every
        /// count except 0. For example, encoding 5 gives 4, decoding 4 gives 5, decoding 1 gives 2,
        /// and decoding 65535 wraps to 0 in the cast.
        /// </summary>
        internal static ushort EncodeLoopCount(ushort count, bool encode)
        {
            uint result;
            if (count < 2 && (count != 1 || encode))
            {
                result = count;
            }
            else
            {
                result = encode ? count - 1u : count + 1u;
            }
            return (ushort)result;
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            if (stream == null)
            {
                throw new System.ArgumentNullException(ResourceStrings.GetString(-1405863804));
            }
            // 33 and 255 are the GIF extension introducer and the application extension label, and
            // 11 is the size of the id-plus-code block that follows.
            stream.WriteByte(33);
            stream.WriteByte(255);
            stream.WriteByte(11);
            stream.Write(appId, 0, 8);
            stream.Write(authCode, 0, 3);
            // The signature picks which ValidationHandlers entry writes the data block, and any
            // other signature uses None.
            ValidationState state = ValidationState.None;
            if (IsNetscape20Signature(GetAppId(), GetAuthCode()))
            {
                state = ValidationState.Netscape20;
            }
            else if (IsSecondaryExtension(this))
            {
                state = ValidationState.Secondary;
            }
            ValidationHandlers.d(state).kEiFd(this.dataBlock, stream);
        }

        private static bool MatchesSignature(string appId, string expectedAppId, byte[] authCode, string expectedAuthCode)
        {
            // The code is decoded in full, zero padding included, so it matches only an expected
            // text with those same three characters.
            return appId == expectedAppId && System.Text.Encoding.ASCII.GetString(authCode) == expectedAuthCode;
        }
    }
}
