using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Formats.Audio
{
    /// <summary>
    /// Represents a private frame tag
    /// </summary>
    [ComVisible(false)]
    public sealed class ID3V2PrivateFrame : ID3V2TagFrame
    {
        /// <summary>
        /// Constructor, create a new ID3V2 private frame
        /// </summary>
        /// <param name="ownerIdentifier">The owner identifier</param>
        /// <param name="data">The binary data</param>
        public ID3V2PrivateFrame(string ownerIdentifier, byte[] data)
            : base("PRIV")
        {
            SetValue("PrivOwnerIdentifier", ownerIdentifier);
            SetValue("PrivBinaryData", data);
        }
        /// <summary>
        /// The owner identifier
        /// </summary>
        public string OwnerIdentifier
        {
            get { return GetValue("PrivOwnerIdentifier").ToClass<string>(); }
        }

        /// <summary>
        /// The binary data
        /// </summary>
        public byte[] BinaryData
        {
            get { return GetValue("PrivBinaryData").ToArray<byte>(); }
        }
        internal override byte[] RenderBytes()
        {
            List<byte> result = new List<byte>();
            result.AddRange(Id3TextCodec.EncodeText(OwnerIdentifier, ID3V2EncodingType.Iso88591));
            // A zero byte ends the Latin-1 owner identifier, so every byte after it is binary
            // data.
            result.Add(0);
            // With null data, only the identifier and its terminator are rendered.
            if (BinaryData != null)
            {
                result.AddRange(BinaryData);
            }
            return result.ToArray();
        }
        internal override bool IsDifferentFrom(ID3V2TagFrame frame)
        {
            // Always true, so a private frame is never treated as the same as another frame.
            return true;
        }
    }
}
