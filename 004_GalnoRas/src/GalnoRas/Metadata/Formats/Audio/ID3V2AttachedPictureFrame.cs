/*
 * Represents an ID3v2 APIC frame. The constructor stores its five fields in the frame's keyed
 * store, the getters read them back, and RenderBytes serializes them into the frame body in a
 * fixed order. IsDifferentFrom decides whether two picture frames count as distinct, combining the
 * base check with the description and picture type.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Audio
{
    [ComVisible(false)]
    public sealed class ID3V2AttachedPictureFrame : ID3V2TagFrame
    {
        public ID3V2AttachedPictureFrame(ID3V2EncodingType encoding, string mimeType,
            ID3V2AttachedPictureType pictureType,
            string description, byte[] pictureData) : base("APIC")
        {
            // Enums are stored as ints, and each getter narrows the value back through byte, so
            // only the low eight bits of a stored value survive.
            SetValue("ApicEncoding", (object) (int) encoding);
            SetValue("ApicMimeType", (object) mimeType);
            SetValue("ApicPictureType", (object) (int) pictureType);
            SetValue("ApicDescription", (object) description);
            SetValue("ApicPictureData", (object) pictureData);
        }

        public ID3V2EncodingType DescriptionEncoding
        {
            get
            {
                return (ID3V2EncodingType) (byte) GetValue("ApicEncoding").ToStruct<int>(0);
            }
        }

        public string MimeType
        {
            get
            {
                return GetValue("ApicMimeType").ToClass<string>();
            }
        }

        public ID3V2AttachedPictureType AttachedPictureType
        {
            get
            {
                return (ID3V2AttachedPictureType) (byte) GetValue("ApicPictureType").ToStruct<int>(0);
            }
        }

        public string Description
        {
            get
            {
                return GetValue("ApicDescription").ToClass<string>();
            }
        }

        public byte[] PictureData
        {
            get
            {
                return GetValue("ApicPictureData").ToArray<byte>();
            }
        }

        /// <summary>
        /// Body layout: an encoding byte, the MIME type in ISO-8859-1 followed by a single zero
        /// terminator, and a picture-type byte. Next comes the description in the chosen encoding
        /// followed by that encoding's terminator, then the raw picture bytes. A null picture
        /// leaves the body ending at the description terminator.
        /// </summary>
        internal override byte[] RenderBytes()
        {
            List<byte> list = new List<byte>();
            list.Add((byte) DescriptionEncoding);
            list.AddRange(Id3TextCodec.EncodeText(MimeType, ID3V2EncodingType.ISO8859_1));
            list.Add(0);
            list.Add((byte) AttachedPictureType);
            list.AddRange(Id3TextCodec.EncodeText(Description, DescriptionEncoding));
            list.AddRange(Id3TextCodec.GetTerminatorSize(DescriptionEncoding));
            if (PictureData != null)
            {
                list.AddRange(PictureData);
            }

            return list.ToArray();
        }

        internal override bool IsDifferentFrom(ID3V2TagFrame tagFrame)
        {
            if (!base.IsDifferentFrom(tagFrame))
            {
                ID3V2AttachedPictureFrame b = (ID3V2AttachedPictureFrame) tagFrame;
                // When the base check finds the frames alike, they still count as different only
                // if the descriptions differ or are empty, and the types differ or are not one of
                // the two file-icon types. For example, two frames with description "" and type
                // FileIcon32X32 give false. The cast throws InvalidCastException if tagFrame is
                // some other frame type.
                return (Description != b.Description || Description == "") &&
                       (AttachedPictureType != b.AttachedPictureType || (
                           AttachedPictureType != ID3V2AttachedPictureType.FileIcon32X32 &&
                           AttachedPictureType != ID3V2AttachedPictureType.OtherFileIcon));
            }

            return true;
        }
    }
}
