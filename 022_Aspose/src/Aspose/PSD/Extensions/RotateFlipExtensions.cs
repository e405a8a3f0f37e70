/*
 * Maps a PSD rotate/flip value to its System.Drawing equivalent with a switch. Values with no flip
 * or only an X flip map to the same-named GDI member. Values that flip Y or both axes are
 * rewritten: flipping both axes equals a 180-degree turn, and a Y flip equals a 180-degree turn
 * plus an X flip. The added 180 degrees is then folded into the rotation.
 */
namespace Aspose.PSD.Extensions
{
    using System;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Extension methods of <see cref="RotateFlipType"/>
    /// </summary>
    public static class RotateFlipExtensions
    {
        /// <summary>
        /// Converts PSD <see cref="RotateFlipType"/> to GDI <see cref="System.Drawing.RotateFlipType"/>
        /// </summary>
        /// <param name="rotateFlipType">A <see cref="RotateFlipType"/> instance to convert to GDI <see cref="System.Drawing.RotateFlipType"/>.</param>
        /// <returns>new <see cref="System.Drawing.RotateFlipType"/> for Gdi</returns>
        public static System.Drawing.RotateFlipType ToGdiRotateFlipType(this RotateFlipType rotateFlipType)
        {
            // The added 180 degrees wraps at 360. For example, Rotate270FlipXY gives 270 + 180 =
            // 450, which is 90, so Rotate90FlipNone.
            switch(rotateFlipType)
            {
                case RotateFlipType.Rotate180FlipNone:
                    return System.Drawing.RotateFlipType.Rotate180FlipNone;
                case RotateFlipType.Rotate180FlipX:
                    return System.Drawing.RotateFlipType.Rotate180FlipX;
                // Both flips add 180 degrees to the existing 180, which makes a full turn, so
                // neither rotation nor flip remains.
                case RotateFlipType.Rotate180FlipXY:
                    return System.Drawing.RotateFlipType.RotateNoneFlipNone;
                // The Y flip becomes 180 degrees plus an X flip; 180 + 180 wraps to 0, which
                // leaves only the X flip.
                case RotateFlipType.Rotate180FlipY:
                    return System.Drawing.RotateFlipType.RotateNoneFlipX;
                case RotateFlipType.Rotate270FlipNone:
                    return System.Drawing.RotateFlipType.Rotate270FlipNone;
                case RotateFlipType.Rotate270FlipX:
                    return System.Drawing.RotateFlipType.Rotate270FlipX;
                case RotateFlipType.Rotate270FlipXY:
                    return System.Drawing.RotateFlipType.Rotate90FlipNone;
                // 270 + 180 wraps to 90, and the X flip stays.
                case RotateFlipType.Rotate270FlipY:
                    return System.Drawing.RotateFlipType.Rotate90FlipX;
                case RotateFlipType.Rotate90FlipNone:
                    return System.Drawing.RotateFlipType.Rotate90FlipNone;
                case RotateFlipType.Rotate90FlipX:
                    return System.Drawing.RotateFlipType.Rotate90FlipX;
                case RotateFlipType.Rotate90FlipXY:
                    return System.Drawing.RotateFlipType.Rotate270FlipNone;
                case RotateFlipType.Rotate90FlipY:
                    return System.Drawing.RotateFlipType.Rotate270FlipX;
                case RotateFlipType.RotateNoneFlipNone:
                    return System.Drawing.RotateFlipType.RotateNoneFlipNone;
                case RotateFlipType.RotateNoneFlipX:
                    return System.Drawing.RotateFlipType.RotateNoneFlipX;
                // With no rotation, the two flips alone equal a 180-degree turn.
                case RotateFlipType.RotateNoneFlipXY:
                    return System.Drawing.RotateFlipType.Rotate180FlipNone;
                case RotateFlipType.RotateNoneFlipY:
                    return System.Drawing.RotateFlipType.Rotate180FlipX;
                // Any value not matched by a case above, such as an arbitrary integer cast to the
                // enum, raises NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
