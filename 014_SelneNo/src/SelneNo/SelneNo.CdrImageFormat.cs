namespace SelneNo
{
    using System;
    using System.IO;

    /// <summary>
    /// The coreldraw drawing detector.
    /// </summary>
    internal sealed class CdrImageFormat : ImageLoaderDescriptorBase
    {
        #region Public Properties
        /// <summary>
        /// Gets the format.
        /// </summary>
        public override FileFormat SupportedFormat
        {
            get
            {
                return FileFormat.Cdr;
            }
        }
        #endregion

        #region Public Methods
        #region IsFormatStream

        /// <summary>
        /// Determines whether stream is of specified format.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="version">The detected version.</param>
        /// <returns>
        /// <c>true</c> if stream is of CorelDraw format; otherwise, <c>false</c>.
        /// </returns>
        public static bool DetectStream(Stream stream, out int version)
        {
            version = 0;
            byte[] header;
            bool result = false;

            // Saved so the archive reader starts at the same place the header was read from.
            long position = stream.Position;

            if (TryReadHeader(stream, out header))
            {
                var signature = BitConverter.ToInt32(header, 0);
                // 0x04034b50 is the little-endian ZIP local file header signature "PK\x03\x04".
                if (signature == 0x04034b50)
                {
                    // Any failure while opening the archive is treated as "not this format" rather
                    // than an error.
                    try
                    {
                        stream.Seek(position, SeekOrigin.Begin);
                        using (var archive = new ArchiveReader(stream))
                        {
                            var entry = FindContentsEntry(archive);

                            if (entry != null)
                            {
                                using (var entryStream = entry.czep())
                                {
                                    // Reuses the header array, so the entry header is checked with
                                    // the same length as the stream header.
                                    entryStream.Read(header, 0, header.Length);

                                    result = DetectHeader(header, out version);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    result = DetectHeader(header, out version);
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether array contains specified signature.
        /// </summary>
        /// <param name="header">The header bytes.</param>
        /// <param name="version">The detected version.</param>
        /// <returns>
        /// <c>true</c> if array contains specified signature; otherwise, <c>false</c>.
        /// </returns>
        public static bool DetectHeader(byte[] header, out int version)
        {
            version = 0;
            // At least 12 bytes are needed: RIFF tag, size, and the form type with its version
            // byte at index 11.
            if (header.Length < 12)
            {
                return false;
            }

            // "RIFF"
            var num1 = BitConverter.ToInt32(header, 0);
            if (num1 != 0x46464952)
            {
                return false;
            }
            // Only the low three bytes of the form type are compared; the fourth byte, header[11],
            // carries the version.
            switch (BitConverter.ToInt32(header, 8) & 16777215)
            {
                case 5391427:
                case 7488579:
                case 7496803:
                    return TryGetVersion(header[11], out version);
                default:
                    return false;
            }
        }

        public static bool TryGetVersion(
          byte versionByte,
          out int num)
        {
            int num1 = MapVersionByte(versionByte);
            // Succeeds only when the mapped version is positive.
            bool flag = (num = num1) > 0;
            return flag;
        }

        /// <summary>
        /// A space maps to 300, '1'..'9' to 100..900, and 'A' upward to 1000 and beyond ('A' is 65,
        /// 100 * (65 - 55) = 1000); '0' and other bytes below 'A' give 0.
        /// </summary>
        public static int MapVersionByte(byte ch)
        {
            int num;
            if (((int)ch) == 32)
            {
                num = 300;
            }
            else if (ch < 49)
            {
                num = 0;
            }
            else if (ch < 58)
            {
                num = 100 * (ch - 48);
            }
            else if (ch < 65)
            {
                num = 0;
            }
            else
            {
                num = 100 * ((int)ch - 55);
            }
            return num;
        }

        public static bool TryFindContentType(ArchiveReader archive, out string entryName)
        {
            // Tries the first entry name, then falls back to the second; the result reports
            // whether either exists.
            string name = StringTable.GetString(1522910374);
            if (!archive.ContainsEntry(name))
            {
                name = StringTable.GetString(1522910367);
            }

            bool result = archive.ContainsEntry(name);
            entryName = result ? name : null;

            return result;
        }
        #endregion
        #endregion

        #region Defaults overrides
        /// <summary>
        /// Determines whether stream is of specified format.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>
        /// <c>true</c> if stream is of recognized format; otherwise, <c>false</c>.
        /// </returns>
        public override bool DetectFormat(Stream stream)
        {
            int version;

            return DetectStream(stream, out version);
        }

        /// <summary>
        /// Determines whether array contains format signature.
        /// </summary>
        /// <param name="header">The header bytes.</param>
        /// <returns>
        /// <c>true</c> if array contains known format signature; otherwise, <c>false</c>.
        /// </returns>
        public override bool DetectFormat(byte[] header)
        {
            int version;

            return DetectHeader(header, out version);
        }
        #endregion

        #region Private Methods
        private static ZipEntry FindContentsEntry(ArchiveReader archive)
        {
            string entryName;
            if (!TryFindContentType(archive, out entryName))
            {
                return null;
            }

            return archive.GetEntry(entryName);
        }
        #endregion
    }
}
