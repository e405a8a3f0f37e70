/*
 * Recognizes and reads a GIF application extension block. CanLoad reports whether the next two
 * bytes are the extension introducer 0x21 and the application label 0xFF. Load reads the fixed
 * 14-byte header and checks it. It then splits the header into the 8-byte identifier and the
 * 3-byte authentication code and picks a kind from them. A codec made for that kind reads the data
 * that follow.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

/// <summary>
/// Gif application extension record processor
/// </summary>
internal sealed class GifApplicationExtensionLoader : GifBlockLoader
    {
        /// <summary>
        /// Determines whether record block can be loaded via stream instance
        /// </summary>
        /// <param name="stream">Stream container</param>
        /// <returns>Returns boolean result</returns>
        public override bool CanLoad(StreamContainer stream)
            {
                if (stream == null)
                {
                        throw new ArgumentNullException(StringDecoder.DecodeString(312987020));
                    }

                bool result = false;

                // read identification sequence
                byte[] brch = new byte[2];
                // A short read leaves the result false instead of throwing.
                if (stream.Read(brch) == brch.Length)
                {
                        result = (brch[0] == 0x21) && (brch[1] == 0xff);
                    }

                return result;
            }

        /// <summary>
        /// Loads the specified record block via stream instance
        /// </summary>
        /// <param name="stream">Stream container</param>
        /// <param name="extraColorPalette">The extra color palette instance.</param>
        /// <returns>Returns specific record block</returns>
        /// <exception cref="GifImageException">The block header is invalid.</exception>
        public override IGifBlock Load(StreamContainer stream, IColorPalette extraColorPalette)
            {
                // The 14 bytes are the introducer, the label, the block size byte, and then 11
                // bytes of identifier and authentication code.
                byte[] glu = GifHelpers.ReadBytes(stream, 14); // 14 = block length

                if (glu[0] != 0x21)
                {
                        throw new GifImageException(StringDecoder.DecodeString(312987011));
                    }

                if (glu[1] != 0xFF)
                {
                        throw new GifImageException(StringDecoder.DecodeString(312986965));
                    }

                // A block size under 11 cannot hold the identifier and the code.
                if (glu[2] < 11)
                {
                        throw new GifImageException(StringDecoder.DecodeString(312986922));
                    }

                string identifier = System.Text.Encoding.ASCII.GetString(glu, 3, 8);

                byte[] additional = new byte[3];
                Array.Copy(glu, 11, additional, 0, 3);
                GifApplicationKind extensionType = GifApplicationKind.Undefined;
                // Looping is tested first. Otherwise a temporary block with no data is tested by
                // cvce. If neither matches, the kind stays Undefined.
                if (GifApplicationExtensionBlock.cvcd(identifier, additional))
                    {
                        extensionType = GifApplicationKind.Looping;
                    }
                else if (GifApplicationExtensionBlock.cvce(new GifApplicationExtensionBlock(identifier, additional, null)))
                    {
                        extensionType = GifApplicationKind.ApplicationSpecificationEntryReference;
                    }

                DataBlockCodecBase decoder = CodecFactory2.CreateCodec(extensionType);
                byte[] applicationExtensionData;
                // With a size above 11, the stream steps back 12 bytes to the size byte, so the
                // codec reads from there and the first 11 bytes it returns are dropped; for
                // example, 20 returned bytes leave 9 bytes of extension data.
                if (glu[2] > 11)
                    {
                        // return to previous position
                        stream.Seek(-12, SeekOrigin.Current);

                        byte[] blockData = decoder.__nb7cbbfea6729a81ddbb48de6(stream);
                        applicationExtensionData = new byte[blockData.Length - 11];
                        Buffer.BlockCopy(blockData, 11, applicationExtensionData, 0, applicationExtensionData.Length);
                    }
                else
                    {
                        // With the standard size 11, the codec starts right after the 14 header
                        // bytes.
                        applicationExtensionData = decoder.__nb7cbbfea6729a81ddbb48de6(stream);
                    }

                return new GifApplicationExtensionBlock(identifier, additional, applicationExtensionData);
            }
    }
