using System;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// ImageFill
    /// </summary>
    [JsonObjectAttribute(MemberSerialization.OptIn)]
    public class CdrImageFill
    {
        /// <summary>
        /// This is the only constructor, so Newtonsoft matches JSON properties to its parameters by
        /// name, ignoring case. A missing property gets the parameter type's default, such as 0 or
        /// false.
        /// </summary>
        [JsonConstructor]
        public CdrImageFill(int id, double width, double height, bool isRelative, double xOffset, double yOffset, double rcpOffset, byte flags)
        {
            this.Id = id;
            Width = width;
            Height = height;
            IsRelative = isRelative;
            XOffset = xOffset;
            YOffset = yOffset;
            RcpOffset = rcpOffset;
            Flags = flags;
        }
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        [JsonProperty]
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets width
        /// </summary>
        [JsonProperty]
        public double Width { get; set; }
        /// <summary>
        /// Gets or sets height
        /// </summary>
        [JsonProperty]
        public double Height { get; set; }
        /// <summary>
        /// Gets or sets whether the image is relative
        /// </summary>
        [JsonProperty]
        public bool IsRelative { get; set; }
        /// <summary>
        /// Gets or sets X Offset
        /// </summary>
        [JsonProperty]
        public double XOffset { get; set; }
        /// <summary>
        /// Gets or sets Y Offset
        /// </summary>
        [JsonProperty]
        public double YOffset { get; set; }

        [JsonProperty]
        public double RcpOffset { get; set; }
        
        /// <summary>
        /// The flag bits are kept raw and are not interpreted here.
        /// </summary>
        [JsonProperty]
        public byte Flags { get; set; }
    }
}
