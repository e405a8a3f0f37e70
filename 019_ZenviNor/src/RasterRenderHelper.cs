/*
 * Draws a MetafileImage through a RenderVisitor. Each DrawImage overload checks the image and
 * visitor, reduces its arguments to a destination rectangle, a source rectangle and a unit, and
 * hands them to the image's Play method. Overloads without a source rectangle use the whole image
 * in pixels. Location-based ones size the destination from the source rectangle converted to
 * pixels, and corner-based ones read an axis-aligned rectangle from three corners.
 */
using System;

internal sealed class RasterRenderHelper
{
    public static void DrawImage(MetafileImage image, Offset2D location, RenderBridge.RenderVisitor visitor, IntPtr handle, GraphicsState2 state)
    {
        // Validation runs first, so a null image fails with ArgumentException before its width is
        // read.
        ValidateArguments(image, visitor);
        UnitKind unit = UnitKind.Pixel;
        FloatRect sourceRect = new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight());
        FloatRect destRect = new FloatRect(location, ComputeSize(image, sourceRect.GetWidth(), sourceRect.GetHeight(), unit));
        PlayImage(image, destRect, sourceRect, unit, visitor, handle, state);
    }

    public static void DrawImage(MetafileImage image, FloatRect destRect, RenderBridge.RenderVisitor visitor, IntPtr handle, GraphicsState2 state)
    {
        ValidateArguments(image, visitor);
        FloatRect sourceRect = new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight());
        PlayImage(image, destRect, sourceRect, UnitKind.Pixel, visitor, handle, state);
    }

    /// <summary>
    /// corners[0] is the top-left; width is the X distance to corners[1] and height the Y distance
    /// to corners[2], with other components ignored. Example: (10,20), (110,25), (12,80) give a 100
    /// by 60 rectangle at (10,20). At least three corners are required.
    /// </summary>
    public static void DrawImage(MetafileImage image, Offset2D[] corners, RenderBridge.RenderVisitor visitor, IntPtr handle, GraphicsState2 state)
    {
        ValidateArguments(image, visitor);
        FloatRect sourceRect = new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight());
        FloatRect destRect = new FloatRect(corners[0].GetX(), corners[0].GetY(), System.Math.Abs(corners[1].GetX() - corners[0].GetX()), System.Math.Abs(corners[2].GetY() - corners[0].GetY()));
        PlayImage(image, destRect, sourceRect, UnitKind.Pixel, visitor, handle, state);
    }

    /// <summary>
    /// Unlike the location overloads, the corner rectangle is not converted by unit; unit is only
    /// passed on to Play.
    /// </summary>
    public static void DrawImage(MetafileImage image, Offset2D[] corners, FloatRect sourceRect, UnitKind unit, RenderBridge.RenderVisitor visitor, IntPtr handle,
        GraphicsState2 state)
    {
        ValidateArguments(image, visitor);
        FloatRect destRect = new FloatRect(corners[0].GetX(), corners[0].GetY(), System.Math.Abs(corners[1].GetX() - corners[0].GetX()), System.Math.Abs(corners[2].GetY() - corners[0].GetY()));
        PlayImage(image, destRect, sourceRect, unit, visitor, handle, state);
    }

    /// <summary>
    /// The destination size is the source rectangle's size converted from unit to pixels.
    /// </summary>
    public static void DrawImage(MetafileImage image, Offset2D location, FloatRect sourceRect, UnitKind unit, RenderBridge.RenderVisitor visitor, IntPtr handle,
        GraphicsState2 state)
    {
        ValidateArguments(image, visitor);
        FloatRect destRect = new FloatRect(location, ComputeSize(image, sourceRect.GetWidth(), sourceRect.GetHeight(), unit));
        PlayImage(image, destRect, sourceRect, unit, visitor, handle, state);
    }

    public static void DrawImage(MetafileImage image, FloatRect destRect, FloatRect sourceRect, UnitKind unit, RenderBridge.RenderVisitor visitor, IntPtr handle,
        GraphicsState2 state)
    {
        ValidateArguments(image, visitor);
        PlayImage(image, destRect, sourceRect, unit, visitor, handle, state);
    }

    private static void PlayImage(MetafileImage image, FloatRect destRect, FloatRect sourceRect, UnitKind unit, RenderBridge.RenderVisitor visitor, IntPtr handle,
        GraphicsState2 state)
    {
        image.Play(destRect, sourceRect, unit, visitor, handle, state);
    }

    /// <summary>
    /// Both checks throw ArgumentException, not ArgumentNullException, with messages looked up from
    /// resource strings.
    /// </summary>
    private static void ValidateArguments(MetafileImage image, RenderBridge.RenderVisitor visitor)
    {
        if (image == null)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923571054));
        }

        if (visitor == null)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923344455));
        }
    }

    /// <summary>
    /// Pixel sizes pass through unchanged. Other units convert width with the image's horizontal
    /// DPI and height with its vertical DPI.
    /// </summary>
    private static FloatPoint ComputeSize(MetafileImage image, float width, float height, UnitKind unit)
    {
        if (unit == UnitKind.Pixel)
        {
            return new FloatPoint(width, height);
        }

        return new FloatPoint(TextFont.ConvertToPixels(width, unit, image.GetDpiX()), TextFont.ConvertToPixels(height, unit, image.GetDpiY()));
    }
}
