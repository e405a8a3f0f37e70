/*
 * Picks a lookup-table type by channel count: 3 gives CubeLut, 4 gives eJ, and any other count
 * throws NotSupportedException.
 */
using System;

namespace Aspose.Drawing
{
    internal sealed class PixelFactory
    {
        public static CubeLut Create(byte channels, byte second, byte third, byte fourth)
        {
            return channels switch
            {
                3 => new CubeLut(channels, second, third, fourth),
                4 => new eJ(channels, second, third, fourth),
                _ => throw new NotSupportedException(ResourceStrings.GetString(-1405618742)),
            };
        }
    }
}
