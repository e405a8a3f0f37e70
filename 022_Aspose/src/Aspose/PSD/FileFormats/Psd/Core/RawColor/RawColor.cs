using System;
using System.Collections.Generic;
using System.Text;

namespace Aspose.PSD.FileFormats.Psd.Core.RawColor
{
    /// <summary>
    /// Represents a color defined by a color mode and its color components.
    /// Supports up to 64-bit color depths.
    /// </summary>
    public sealed class RawColor
    {
        /// <summary>
        /// Order matters: the first component occupies the highest bits of the packed int or long.
        /// </summary>
        private ColorComponent[] components;
        private short colorMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawColor"/> class with specified components.
        /// </summary>
        /// <param name="components">The array of color components that define this color.</param>
        public RawColor(ColorComponent[] components)
        {
            // Keeps the caller's array itself, so later changes to its elements show through this
            // color.
            this.Components = components;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RawColor"/> class
        /// based on the given pixel format and color mode.
        /// </summary>
        /// <param name="pixelDataFormat">
        /// The pixel data format describing the structure of the color components,
        /// including bit depth and semantic labels (e.g., R, G, B, A, C, M, Y, K).
        /// </param>
        /// <param name="colorMode">
        /// The color mode identifier, typically corresponding to a value from <see cref="ColorModes"/>.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// If the pixel format is not supported or its channels are not mapped correctly.
        /// </exception>
        public RawColor(PixelDataFormat pixelDataFormat, short colorMode = 0)
        {
            List<ColorComponent> components = new List<ColorComponent>();

            string[] channelIds = GetChannelIdsPerPixelFormat(pixelDataFormat);
            // Every channel needs an id. A length mismatch would index past the id array or leave
            // channels without one.
            if (channelIds.Length != pixelDataFormat.ChannelsCount)
            {
                throw new ArgumentException("Pixel Data Format and Channels mapping is not configured correctly in a library!");
            }

            for (int i = 0; i < pixelDataFormat.ChannelsCount; i++)
            {
                int bitsPerChannel = pixelDataFormat.ChannelBits[i];
                components.Add(new ColorComponent((byte)bitsPerChannel, channelIds[i]));
            }

            this.Components = components.ToArray();

            this.ColorMode = colorMode;
        }

        /// <summary>
        /// Gets the array of color components that define this color.
        /// </summary>
        /// <value>The array of color components.</value>
        /// <remarks>
        /// Components are accessed by their index, for example:
        /// <code>
        /// ushort redValue = rawColor.Components[0].Value;
        /// </code>
        /// </remarks>
        public ColorComponent[] Components
        {
            get
            {
                return this.components;
            }
            private set
            {
                this.components = value;
            }
        }

        /// <summary>
        /// Gets or sets the color mode of this color.
        /// </summary>
        /// <value>The color mode value.</value>
        public short ColorMode
        {
            get
            {
                return this.colorMode;
            }
            set
            {
                this.colorMode = value;
            }
        }

        /// <summary>
        /// Gets the color mode name by concatenating component names.
        /// </summary>
        /// <returns>The concatenated component names, such as "RGB" for RGB mode.</returns>
        public string GetColorModeName()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ColorComponent component in this.Components)
            {
                sb.Append(component.Name);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the total bit depth of all color components combined.
        /// </summary>
        /// <returns>The sum of bit depths of all color components.</returns>
        public int GetBitDepth()
        {
            // Zero for a color without components, which makes both packed values 0.
            int depth = 0;
            for (int i = 0; i < this.Components.Length; i++)
            {
                depth += this.Components[i].BitDepth;
            }

            return depth;
        }

        /// <summary>
        /// Gets the combined value of all color components as a single integer
        /// by concatenating their individual values.
        /// </summary>
        /// <returns>An integer containing the concatenated component values.</returns>
        /// <exception cref="System.ArgumentException">Thrown when total bit depth exceeds 32 bits.</exception>
        public int GetAsInt()
        {
            int value = 0;
            int bitDepth = GetBitDepth();
            // Exactly 32 bits is allowed. The first component's top bit is then the sign bit, so
            // the result can be negative.
            if (bitDepth > 32)
            {
                throw new ArgumentException(string.Format("Unable to get value. Total bit depth (actual {0}) is greater than maximal (32 bit).", bitDepth));
            }

            int length = this.Components.Length;
            // Starts at the total depth and drops by each component's depth, which places the
            // first component highest. Example: three 8-bit components shift by 16, 8 and 0.
            byte leftShifts = (byte)bitDepth;
            for (int i = 0; i < length; i++)
            {
                leftShifts -= this.Components[i].BitDepth;
                // Values are ORed in unmasked, so each must fit its component's depth or it spills
                // into the neighbour above.
                value = value | (this.Components[i].Value << leftShifts);
            }

            return value;
        }

        /// <summary>
        /// Sets all color components from a single integer value
        /// by distributing its bits according to each component's bit depth.
        /// </summary>
        /// <param name="value">The integer value to decompose into component values.</param>
        /// <exception cref="System.ArgumentException">Thrown when total bit depth exceeds 32 bits.</exception>
        /// <remarks>
        /// Uses the total bit depth to determine bit allocation for each color component,
        /// starting from the most significant bits.
        /// Example for RGB24 color (8 bits per component):
        /// <code>
        /// rawColor.SetAsInt(0x1A2B3C);
        /// </code>
        /// </remarks>
        public void SetAsInt(int value)
        {
            int bitDepth = GetBitDepth();
            if (bitDepth > 32)
            {
                throw new ArgumentException(string.Format("Unable to set value. Total bit depth (actual {0}) is greater than maximal (32 bit).", bitDepth));
            }

            int length = this.Components.Length;
            // Same layout as GetAsInt. With three 8-bit components, 0x1A2B3C yields 0x1A, 0x2B and
            // 0x3C.
            byte leftShifts = (byte)bitDepth;
            for (int i = 0; i < length; i++)
            {
                leftShifts -= this.Components[i].BitDepth;

                this.Components[i].Value = (ushort)((value >> leftShifts) & ((1L << this.Components[i].BitDepth) - 1));
            }
        }
        /// <summary>
        /// Gets the combined value of all color components as a single long integer
        /// by concatenating their individual values.
        /// </summary>
        /// <returns>A long integer containing the concatenated component values.</returns>
        /// <exception cref="System.ArgumentException">Thrown when total bit depth exceeds 64 bits.</exception>
        public long GetAsLong()
        {
            long value = 0;
            int bitDepth = GetBitDepth();
            if (bitDepth > 64)
            {
                throw new ArgumentException(string.Format("Unable to get value. Total bit depth (actual {0}) is greater than maximal (64 bit).", bitDepth));
            }

            int length = this.Components.Length;
            byte leftShifts = (byte)bitDepth;
            for (int i = 0; i < length; i++)
            {
                leftShifts -= this.Components[i].BitDepth;
                // The cast to long is required. An int shift count is taken mod 32, so shifts of
                // 32 or more would wrap.
                value = value | ((long)this.Components[i].Value << leftShifts);
            }

            return value;
        }

        /// <summary>
        /// Sets all color components from a single long integer value
        /// by distributing its bits according to each component's bit depth.
        /// </summary>
        /// <param name="value">The long integer value to decompose into component values.</param>
        /// <exception cref="System.ArgumentException">Thrown when total bit depth exceeds 64 bits.</exception>
        /// <remarks>
        /// Uses the total bit depth to determine bit allocation for each color component,
        /// starting from the most significant bits.
        /// Example for RGBA64 color (16 bits per component):
        /// <code>
        /// rawColor.SetAsLong(0x1A2B3C4D5E6F7880);
        /// </code>
        /// </remarks>
        public void SetAsLong(long value)
        {
            int bitDepth = GetBitDepth();
            if (bitDepth > 64)
            {
                throw new ArgumentException(string.Format("Unable to set value. Total bit depth (actual {0}) is greater than maximal (64 bit).", bitDepth));
            }

            int length = this.Components.Length;
            byte leftShifts = (byte)bitDepth;
            for (int i = 0; i < length; i++)
            {
                leftShifts -= this.Components[i].BitDepth;

                // For four 16-bit components, 0x1A2B3C4D5E6F7880 shifts by 48, 32, 16 and 0, and
                // the ushort cast keeps 0x1A2B, 0x3C4D, 0x5E6F and 0x7880.
                this.Components[i].Value = (ushort)(value >> leftShifts);
            }
        }

        /// <summary>
        /// Ids are listed in the format's channel order, and their count must match ChannelsCount,
        /// which the constructor checks. Unlisted formats throw.
        /// </summary>
        private string[] GetChannelIdsPerPixelFormat(PixelDataFormat pixelDataFormat)
        {
            switch (pixelDataFormat.PixelFormat)
            {
                case PixelFormat.Grayscale:
                    return new[] { ColorComponentId.Gray };
                case PixelFormat.Bgr:
                    return new[] { ColorComponentId.Red, ColorComponentId.Green, ColorComponentId.Blue, ColorComponentId.Alpha };
                case PixelFormat.Rgb:
                    return new[] { ColorComponentId.Blue, ColorComponentId.Green, ColorComponentId.Red, ColorComponentId.Alpha };
                case PixelFormat.YCbCr:
                    return new[] { ColorComponentId.Y, ColorComponentId.Cb, ColorComponentId.Cr };
                case PixelFormat.Cmyk:
                    return new[] { ColorComponentId.Cyan, ColorComponentId.Magenta, ColorComponentId.Yellow, ColorComponentId.Black };
                case PixelFormat.Ycck:
                    return new[] { ColorComponentId.Y, ColorComponentId.Cb, ColorComponentId.Cr, ColorComponentId.Black };
                case PixelFormat.CieLab:
                    return new[] { ColorComponentId.CieL, ColorComponentId.CieA, ColorComponentId.CieB };
                default:
                   throw new ArgumentException($"Pixel format \"{pixelDataFormat}\" not supported");
            }
        }

        #region Overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>Returns <b>true</b> if the specified object  is equal to the current object; otherwise, <b>false</b>.</returns>
        public override bool Equals(object obj)
        {
            // null and objects of other types are never equal.
            if (obj is RawColor rawColor)
            {
                // Components are compared by position, Value and FullName only. ColorMode takes no
                // part in equality.
                if (this.Components.Length != rawColor.Components.Length)
                {
                    return false;
                }

                bool equal = true;
                for (int i = 0; i < this.Components.Length; i++)
                {
                    equal = equal && this.Components[i].Value == rawColor.Components[i].Value;
                    equal = equal && this.Components[i].FullName == rawColor.Components[i].FullName;
                }

                return equal;
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for this type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            const int p = 31;
            int hash = 17;

            // ColorMode is left out here too, matching Equals. Null components are skipped.
            if (this.Components != null)
            {
                // compute the hashes of all significant fields
                for (int i = 0; i < this.Components.Length; i++)
                {
                    if (this.Components[i] != null)
                    {
                        hash = hash * p + this.Components[i].GetHashCode();
                    }
                }
            }

            return hash;
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="left">The first instance of <see cref="RawColor"/> class to compare.</param>
        /// <param name="right">The second instance of <see cref="RawColor"/> class to compare.</param>
        /// <returns>Returns <b>true</b> if objects are equal; otherwise, <b>false</b>.</returns>
        public static bool operator ==(RawColor left, RawColor right)
        {
            // Object.Equals returns true for two nulls and false when only one is null, otherwise
            // it defers to Equals.
            return Object.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified objects are not equal.
        /// </summary>
        /// <param name="left">The first instance of <see cref="RawColor"/> class to compare.</param>
        /// <param name="right">The second instance of <see cref="RawColor"/> class to compare.</param>
        /// <returns>Returns <b>true</b> if objects are not equal; otherwise, <b>false</b>.</returns>
        public static bool operator !=(RawColor left, RawColor right)
        {
            return !Object.Equals(left, right);
        }

        #endregion

        private int GetAlphaChannelIndex(string colorId)
        {
            if (string.IsNullOrEmpty(colorId))
            {
                return -1;
            }

            return colorId.IndexOf('A');
        }
    }
}
