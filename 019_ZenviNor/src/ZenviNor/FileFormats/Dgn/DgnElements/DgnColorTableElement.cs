/*
 * Builds a 256-entry color table from a raw element record. A 16-bit screen-options value sits at
 * byte offset 32, followed by 256 consecutive RGB triples from offset 34. The first triple is
 * stored in the last slot and each later one moves down by one, so record entry n lands in
 * Colors[n-1].
 */
namespace ZenviNor.FileFormats.Dgn.DgnElements
{
    using System;

    /// <summary>
    /// Represents the color table
    /// </summary>
    public class DgnColorTableElement : DgnElement
    {
        private Color[] colors;
        private UInt16 screenOptions;

        /// <summary>
        /// Needs at least 34 + 256 × 3 = 802 bytes; a shorter array makes the indexing throw.
        /// </summary>
        internal DgnColorTableElement(byte[] elementBytes)
        {
            this.SetColors(new Color[256]);
            // BitConverter reads bytes 32 and 33 in the machine's byte order.
            this.SetScreenOptions(BitConverter.ToUInt16(elementBytes, 32));
            int num = 0;
            for (int i = 0; i < this.Colors.Length; i++)
            {
                // num advances by three per color, and C# evaluates arguments left to right, so
                // red, green and blue come from consecutive bytes; for i = 1 these are bytes 37,
                // 38 and 39, with alpha fixed at 255.
                Color color = Color.FromArgb(255, elementBytes[34 + num++], elementBytes[34 + num++], elementBytes[34 + num++]);
                if (i == 0)
                {
                    // Record entry 0 goes to Colors[255], so Colors[0] holds record entry 1.
                    this.Colors[this.Colors.Length - 1] = color;
                }
                else
                {
                    this.Colors[i - 1] = color;
                }
            }
        }

        /// <summary>
        /// Gets the color table colors
        /// </summary>
        public Color[] Colors { get => colors; }
        private void SetColors(Color[] value) { this.colors = value; }

        /// <summary>
        /// Gets the screen options
        /// </summary>
        public UInt16 ScreenOptions { get => screenOptions; }
        private void SetScreenOptions(UInt16 value) { this.screenOptions = value; }
    }
}
