using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents a comment frame tag
    /// </summary>
    [ComVisible(false)]
    public sealed class ID3V2CommentFrame : ID3V2TagFrame
    {
        /// <summary>
        /// Constructor, create a new ID3V2 comment frame
        /// </summary>
        /// <param name="encoding">The text encoding</param>
        /// <param name="language">The ISO-639-2 3-byte language code</param>
        /// <param name="description">The short content description</param>
        /// <param name="text">The comment text</param>
        public ID3V2CommentFrame(ID3V2EncodingType encoding, string language, string description, string text)
            : base("COMM")
        {
            // Language is written in Latin-1 with no length prefix, so it must be exactly three
            // characters to fill its fixed field; null or any other length throws.
            if (language == null || language.Length != 3)
            {
                throw new ArgumentException("The comment language must be an ISO-639-2 3-byte language code");
            }
            // Encoding is stored as an int through a byte cast and read back the same way; a
            // missing value reads as 0.
            SetValue("CommEncoding", (int)(byte)encoding);
            SetValue("CommLanguage", language);
            SetValue("CommShortContentDescription", description);
            SetValue("CommText", text);
        }
        /// <summary>
        /// The text encoding
        /// </summary>
        public ID3V2EncodingType CommentEncoding
        {
            get { return (ID3V2EncodingType)(byte)GetValue("CommEncoding").ToStruct<int>(0); }
        }

        /// <summary>
        /// The ISO 639-2 3-byte language code
        /// </summary>
        public string Language
        {
            get { return GetValue("CommLanguage").ToClass<string>(); }
        }

        /// <summary>
        /// The short content description
        /// </summary>
        public string ShortContentDescription
        {
            get { return GetValue("CommShortContentDescription").ToClass<string>(); }
        }

        /// <summary>
        /// The text
        /// </summary>
        public string Text
        {
            get { return GetValue("CommText").ToClass<string>(); }
        }
        internal override byte[] RenderBytes()
        {
            List<byte> result = new List<byte>();
            // The field order is fixed: encoding byte, language, description, terminator, then
            // text. Only the terminator separates the description from the text.
            result.Add((byte)CommentEncoding);
            // Language is always Latin-1, whatever encoding the comment itself uses.
            result.AddRange(Id3TextCodec.EncodeText(Language, ID3V2EncodingType.Iso88591));
            result.AddRange(Id3TextCodec.EncodeText(ShortContentDescription, CommentEncoding));
            result.AddRange(Id3TextCodec.GetTerminatorSize(CommentEncoding));
            result.AddRange(Id3TextCodec.EncodeText(Text, CommentEncoding));
            return result.ToArray();
        }
        internal override bool IsDifferentFrom(ID3V2TagFrame frame)
        {
            if (!base.IsDifferentFrom(frame))
            {
                ID3V2CommentFrame f = (ID3V2CommentFrame)frame;
                // Two comment frames count as different when their description or language
                // differs; the text is not compared.
                return ShortContentDescription != f.ShortContentDescription
                    || Language != f.Language;
            }
            return true;
        }
    }
}
