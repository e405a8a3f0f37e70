namespace GalnoRas.Editor.HtmlCss.Resources.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Editor.HtmlCss.Exceptions;

    /// <summary>
    /// Represents Embedded OpenType font (see http://www.microsoft.com/typography/embedding/spec/EOTSpec01.pdf)
    /// </summary>
    [ComVisible(false)]
    public sealed class EotFont : FontResourceBase
    {
        /// <summary>
        /// Size of EOT font header (the rest is font content)
        /// </summary>
        public const int RequiredHeaderSize = 82;

        /// <summary>
        /// Type of EOT font
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly FontType _eot = FontType.Eot;

        /// <summary>
        /// Creates instance of this <see cref="EotFont"/> class from name of EOT file and base64-encoded
        /// content of the EOT file
        /// </summary>
        /// <param name="eotName">Name of EOT font. In case it is filename with extension, the extension
        /// wont be included to the name of stored EOT font (the <see cref="FontResourceBase.Name"/>
        /// member). Anyway, the extension is taken into the account when file extension is required
        /// (i.e. the <seealso cref="FontResourceBase.FilenameWithExtension"/>).</param>
        /// <param name="eotContentInBase64">Base64-encoded EOT font</param>
        /// <exception cref="InvalidFontFormatException" />
        public EotFont(string eotName, string eotContentInBase64)
        {
            // Guard - bad name
            if (string.IsNullOrWhiteSpace(eotName))
            {
                // A whitespace-only name is rejected as well as null and empty.
                throw new ArgumentException("Name cannot be empty", "eotName");
            }

            // Validate 'eotContentInBase64'
            if (string.IsNullOrWhiteSpace(eotContentInBase64))
            {
                throw new ArgumentException(
                    "String with base64-encoded content of EOT font cannot be null, empty " +
                    "or whitespaces", "eotContentInBase64");
            }

            // Decode base64-string to make sure it's valid and ensure binary content of EOT font
            this._binaryContent = new MemoryStream();
            // Decoded into a new MemoryStream owned by this instance, which lets the failure path
            // below dispose it.
            DataUriHelper.DecodeFromBase64(eotContentInBase64, this._binaryContent, true);

            // Validate decoded binary content
            ByteBufferReader preloadedFontable = new ByteBufferReader(this._binaryContent, RequiredHeaderSize);
            // Reads the 82-byte header from the decoded stream. The position is rewound to 0 only
            // after validation succeeds.
            byte[] binaryContentPreamble = preloadedFontable.ReadBytes(RequiredHeaderSize);

            // Verify whether content of stream is EOT
            if (!Validate(binaryContentPreamble))
            {
                // The stream was created in this constructor, so it is released before throwing;
                // the caller never receives it.
                this._binaryContent.Dispose();
                throw new InvalidFontFormatException(
                    "Base64-encoded string is not a EOT font");
            }

            // Everything is right, we can 'commit' this EOT font
            this._name = Path.GetFileNameWithoutExtension(eotName);
            // The given text is kept as the base64 form, so it need not be re-encoded from the
            // stream.
            this._base64TextContent = eotContentInBase64;
            this._binaryContent.Position = 0;
            // A stream created here always starts at 0.
            this._streamOrigPosition = 0;
        }

        /// <summary>
        /// Creates instance of this <see cref="EotFont"/> class from name of EOT file and binary content of
        /// the EOT file. This encapsulated object counts with "live" <seealso cref="Stream"/> that can be possibly
        /// closed at a caller level or freed by garbage collector (by unwise design). Anyway, just the source
        /// <paramref name="eotBinaryContent"/> is returned as its <seealso cref="FontResourceBase.ByteContent"/>
        /// directly without additional guard efforts. This is decision of this library to rather free memory than
        /// taking care of source streams. In case you need other possible behavior, call
        /// <seealso cref="FontResourceBase.Dispose"/> at proper time.
        /// </summary>
        /// <param name="eotName">Name of EOT font. In case it is filename with extension, the extension
        /// wont be included to the name of stored EOT font (the <see cref="FontResourceBase.Name"/>
        /// member). Anyway, the extension is taken into the account when file extension is required
        /// (i.e. the <seealso cref="FontResourceBase.FilenameWithExtension"/>).</param>
        /// <param name="eotBinaryContent">Binary content of EOT font that is going to be encapsulated in
        /// this instance of <see cref="EotFont"/></param>
        /// <exception cref="InvalidFontFormatException" />
        public EotFont(string eotName, Stream eotBinaryContent)
        {
            // Guard - bad name
            if (string.IsNullOrWhiteSpace(eotName))
            {
                throw new ArgumentException("Name cannot be empty", "eotName");
            }

            // Validate 'eotBinaryContent'
            StreamValidator.Validate(eotBinaryContent, true);

            // Validate binary content
            this._streamOrigPosition = eotBinaryContent.Position;

            // The start position is recorded before the header is read. The font is taken from
            // this position onwards, not from byte 0.
            ByteBufferReader preloadedFontable = new ByteBufferReader(eotBinaryContent, RequiredHeaderSize);
            byte[] binaryContentPreamble = preloadedFontable.ReadBytes(RequiredHeaderSize);

            // Back off the stream's position
            eotBinaryContent.Position = this._streamOrigPosition;

            // Verify whether content of stream is EOT font
            if (!Validate(binaryContentPreamble))
            {
                // The position was already restored. The caller's stream is not disposed here,
                // unlike the stream made by the base64 constructor.
                throw new InvalidFontFormatException(
                    "Binary content is not an EOT font");
            }

            // Everything is right, we can 'commit' this EOT font
            this._name = Path.GetFileNameWithoutExtension(eotName);
            // The stream is kept, not copied, and becomes part of this instance.
            this._binaryContent = eotBinaryContent;
        }

        /// <summary>
        /// Validates validity of binary content of EOT font. It checks whether given content is really EOT font
        /// or whether given content meets EOT standard (http://www.w3.org/Submission/2008/SUBM-EOT-20080305/).
        /// The stream is rewound to its original position afterwards.
        /// </summary>
        /// <param name="eotBinaryContent">Binary content of EOT font to be verified</param>
        /// <returns>
        /// <c>true</c> when <paramref name="eotBinaryContent"/> is valid EOT font,
        /// <c>false</c> otherwise
        /// </returns>
        public static bool IsValid(Stream eotBinaryContent)
        {
            // Whatever the result, the stream ends at the position it had on entry.
            StreamValidator.Validate(eotBinaryContent, true);

            // Remember initial position of the stream
            long originalStreamPosition = eotBinaryContent.Position;

            // Validate EOT font content
            ByteBufferReader preloadedFontable = new ByteBufferReader(eotBinaryContent, RequiredHeaderSize);
            byte[] binaryContentPreamble = preloadedFontable.ReadBytes(RequiredHeaderSize);

            // Set position of the stream to its original value
            eotBinaryContent.Position = originalStreamPosition;

            return Validate(binaryContentPreamble);
        }

        /// <summary>
        /// Validates validity of binary content of EOT font (encoded in Base64). It checks
        /// whether given content is really EOT font or whether given content meets EOT standard
        /// (http://www.w3.org/Submission/2008/SUBM-EOT-20080305/).
        /// </summary>
        /// <param name="eotContentInBase64">Base64-encoded binary content of EOT font to be verified</param>
        /// <returns>
        /// <c>true</c> when <paramref name="eotContentInBase64"/> is valid EOT font, <c>false</c> otherwise
        /// </returns>
        public static bool IsValid(string eotContentInBase64)
        {
            // Guard - invalid args
            if (string.IsNullOrEmpty(eotContentInBase64))
            {
                // Only null and empty throw here. Malformed base64 returns false, and the whole
                // text is decoded, not just the header.
                throw new ArgumentException(
                    "String with base64-encoded content cannot be null, empty or whitespaces");
            }

            // Return result
            return Validate(TextUtilities.DecodeBase64(eotContentInBase64));
        }

        /// <summary>
        /// Expects the header to start at index 0. Any array shorter than 82 bytes, or null,
        /// returns false.
        /// </summary>
        private static bool Validate(byte[] binaryContent)
        {
            // According to W3 standard http://www.w3.org/Submission/2008/SUBM-EOT-20080305/:
            //          - magicNumber byte is 0x504C
            //          - Version field MUST be one of these values:
            //            0x00010000
            //            0x00020001
            //            0x00020002

            // Content shorter than the header cannot be an EOT font
            if (binaryContent == null || binaryContent.Length < RequiredHeaderSize)
            {
                return false;
            }

            // The version is the 32-bit value at offsets 8 to 11. On a little-endian machine the
            // bytes 00 00 01 00 there read as 0x00010000.
            uint version;
            List<uint> correctVersions = new List<uint>(3);
            correctVersions.Add(0x00010000U);
            correctVersions.Add(0x00020001U);
            correctVersions.Add(0x00020002U);

            // .NET libraries are probably running on little-endian so we can actually believe...
            version = BitConverter.ToUInt32(binaryContent, 8);

            // If checked version of EOT font is not in list of supported versions, return
            if (!correctVersions.Contains(version))
            {
                // A wrong version fails before the magic number at offsets 34 and 35 and the zero
                // bytes at offsets 64 to 81 are examined. The magic number is stored as 4C 50, the
                // little-endian form of 0x504C.
                return false;
            }

            // We have right version of EOT format, let's check magic number and zeroed reserved fields
            return
                binaryContent[34] == 0x4C &&
                binaryContent[35] == 0x50 &&
                binaryContent[64] == 0 &&
                binaryContent[65] == 0 &&
                binaryContent[66] == 0 &&
                binaryContent[67] == 0 &&
                binaryContent[68] == 0 &&
                binaryContent[69] == 0 &&
                binaryContent[70] == 0 &&
                binaryContent[71] == 0 &&
                binaryContent[72] == 0 &&
                binaryContent[73] == 0 &&
                binaryContent[74] == 0 &&
                binaryContent[75] == 0 &&
                binaryContent[76] == 0 &&
                binaryContent[77] == 0 &&
                binaryContent[78] == 0 &&
                binaryContent[79] == 0 &&
                binaryContent[80] == 0 &&
                binaryContent[81] == 0;
        }

        /// <summary>
        /// Gets <see cref="FontResourceBase.Type" /> of this of this <see cref="FontResourceBase" />
        /// </summary>
        public override FontType Type => _eot;
    }
}
