/*
 * Helpers for GIF frames: two read flag bits, one computes a scaled region, and the rest run a
 * clip, blend, reset sequence. BlendFrames clips every frame to the image's dmss rectangle, then
 * expands each frame whose dmrb rectangle differs from its dmqz one into a full-size block.
 * Finally it passes Rectangle.Empty to every frame's dmra.
 */
using SelneNo;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;

[SingleUse]
internal static class GifFrameUtilities
{
    [SingleUse]
    public static bool HasLocalColorTable(byte flags)
    {
        // Bit 7 (0x80) of the packed image descriptor byte; bit 6 (0x40) below marks interlacing.
        return (flags & 128) != 0;
    }

    [SingleUse]
    public static bool HasInterlaceFlag(byte flags)
    {
        return (flags & 64) != 0;
    }

    [SingleUse]
    public static void ClipFrames(SelneNo.FileFormats.Gif.GifImage image, Rectangle bounds)
    {
        foreach (GifFrameBlock frame in image.dmsw())
            frame.dmra(bounds);
    }

    [SingleUse]
    public static void ResetFrames(SelneNo.FileFormats.Gif.GifImage image)
    {
        ClipFrames(image, Rectangle.Empty);
    }

    [SingleUse]
    public static Rectangle ComputeScaledBounds(Rectangle bounds, Rectangle clip, double scaleX, double scaleY)
    {
        var inflated = bounds;
        // Inflate grows each side, so the width gains twice the truncated 7.5%: (10,10,100,40)
        // becomes (3,7,114,46). Scaling by 2 then gives (6,14,228,92) before clipping; adding 0.5
        // before the int cast rounds non-negative values half up.
        inflated.Inflate((int)(inflated.Width * 0.075), (int)(inflated.Height * 0.075));
        int left = (int)((inflated.X * scaleX) + 0.5), top = (int)((inflated.Y * scaleY) + 0.5), width = (int)((inflated.Width * scaleX) + 0.5), height = (int)((inflated.Height * scaleY) + 0.5);
        var result = new Rectangle(left, top, width, height);
        result.Intersect(clip);
        return result;
    }

    [SingleUse]
    public static void BlendFrame(SelneNo.FileFormats.Gif.Blocks.GifFrameBlock frame)
    {
        var fullBounds = frame.dmqz();
        var frameBounds = frame.dmrb();
        if (frameBounds != fullBounds)
        {
            var blended = new GifFrameBlock((ushort)fullBounds.Width, (ushort)fullBounds.Height);
            blended.Blend(frameBounds.Location, frame, 255);
            frame.dmqx(blended, fullBounds.Size);
            frame.dmrc(fullBounds);
        }
    }

    [SingleUse]
    public static void BlendFrames(SelneNo.FileFormats.Gif.GifImage image)
    {
        ClipFrames(image, image.dmss());
        foreach (GifFrameBlock frame in image.dmsw())
            BlendFrame(frame);
        ResetFrames(image);
    }
}
