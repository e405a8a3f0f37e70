/*
 * Maps each pair of RotateFlipType names that describe the same transform to one of eight codes.
 * All sixteen listed names resolve, and any other value throws NotSupportedException.
 */
using System;
using ZenviNor;

internal static class RotateFlipHelper
{
    public static CompressionKind3 ToCode(RotateFlipType type)
    {
        if (type == RotateFlipType.RotateNoneFlipNone || type == RotateFlipType.Rotate180FlipXY)
        {
            return CompressionKind3.RotateNoneFlipNone;
        }

        // Flipping both axes equals a 180° turn. So Rotate270FlipXY is 270° + 180° = 450°, which
        // is 90° with no flip.
        if (type == RotateFlipType.Rotate90FlipNone || type == RotateFlipType.Rotate270FlipXY)
        {
            return CompressionKind3.Rotate90FlipNone;
        }

        if (type == RotateFlipType.Rotate180FlipNone || type == RotateFlipType.RotateNoneFlipXY)
        {
            return CompressionKind3.Rotate180FlipNone;
        }

        if (type == RotateFlipType.Rotate270FlipNone || type == RotateFlipType.Rotate90FlipXY)
        {
            return CompressionKind3.Rotate270FlipNone;
        }

        // Likewise, Rotate180FlipY is a 180° turn plus a vertical flip, which leaves only a
        // horizontal flip.
        if (type == RotateFlipType.RotateNoneFlipX || type == RotateFlipType.Rotate180FlipY)
        {
            return CompressionKind3.RotateNoneFlipX;
        }

        if (type == RotateFlipType.Rotate90FlipX || type == RotateFlipType.Rotate270FlipY)
        {
            return CompressionKind3.Rotate90FlipX;
        }

        if (type == RotateFlipType.Rotate180FlipX || type == RotateFlipType.RotateNoneFlipY)
        {
            return CompressionKind3.Rotate180FlipX;
        }

        if (type == RotateFlipType.Rotate270FlipX || type == RotateFlipType.Rotate90FlipY)
        {
            return CompressionKind3.Rotate270FlipX;
        }

        throw new NotSupportedException();
    }
}
