/*
 * Reads a GIF-structured stream into a CadRasterImage2. It reads the header and an optional global
 * palette. It then loops over the blocks: blocks that CodecRegistry recognizes are read by their
 * codec, and other blocks become FlaggedPayload records. GifImage2 assembles the records, and the
 * settings taken from the header are attached as RenderSettings8.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class EldeTixLoader2 : StyleHolder2, IShapeReader
{
    public CadRasterImage2 ReadShape(StreamContainer container, EntityAppearance context)
    {
        var header = GifHeader.ReadFrom(container, false);
        ZenviNor.IColorPalette palette = null;
        // The palette stays null when the header has no global color table, and each record reader
        // receives it either way.
        if (header.GetHasGlobalColorTable())
        {
            palette = GifIoHelper.ReadPalette(container, header.GetColorTableSize());
        };

        List<IStreamWriter> records = new List<IStreamWriter>();
        bool hasPlaceholderTag = false;
        GifImage firstFrame = null;
        while (container.Position < container.Length)
        {
            // The last remaining byte is not parsed as a block; it is only compared with 59.
            // Reading it moves Position to Length, which ends the loop.
            if (container.Position == (container.Length - 1))
            {
                hasPlaceholderTag = container.ReadByte() == 59;
            }
            else
            {
                var recordFactory = CodecRegistry.Detect(container.Stream);
                if (recordFactory != null)
                {
                    var result = recordFactory.Read(container, palette);
                    // The first GifImage record read is kept separately and passed to Create.
                    if (result is GifImage && firstFrame == null)
                    {
                        firstFrame = result as GifImage;
                    }
                    records.Add(result);
                }
                else
                {
                    byte[] marker = new byte[2];
                    // A short read, or a first byte other than 33, stops parsing without an error,
                    // and the records gathered so far are still used.
                    if (container.Read(marker) != 2 || marker[0] != 33) // '!' symbol
                    {
                        break;
                    }

                    // The tag body is read through the UInt8 buffer codec, and the marker's second
                    // byte becomes the tag id.
                    byte[] tagData = CodecFactory2.CreateCodec(BufferKind.UInt8).FromStream(container);

                    FlaggedPayload placeholder = new FlaggedPayload(marker[1], tagData);
                    records.Add(placeholder);
                }
            }
        }

        var retval = GifImage2.Create(header, records.ToArray(), palette, hasPlaceholderTag, firstFrame);
        if (context != null && context.GetTag() != null)
        {
            retval.SetUserData(context.GetTag());
        }

        // Frames are normalized only when GetLicenseState returns 0.
        if (XmlNameMapper.GetLicenseState() == 0)
        {
            NormalizeFramePositions(retval.GetChildren());
        }

        RenderSettings8 settings = new RenderSettings8();
        settings.SetFormat(header.GetBackgroundIndex());
        settings.SetIsActive(hasPlaceholderTag);
        settings.SetMaxValue(retval.GetLoopCount());
        settings.SetCompression(header.GetAspectRatio());
        settings.SetIsEnabled(header.GetSortFlag());
        settings.SetQuality(header.GetColorResolution());
        settings.SetIsVisible(retval.IsActive());
        RenderSettings8 u = settings;
        retval.SetOptions(u);
        return retval;
    }

    private static void NormalizeFramePositions(CadRasterImage2[] pictures)
    {
        // With zero frames or one frame, there is nothing to compare against the first frame.
        if (pictures.Length <= 1)
        {
            return;
        }
        Size defaultSize = pictures[0].GetSize();
        for (int i = 1; i < pictures.Length; i++)
        {
            GifImage picture = (GifImage)pictures[i];
            // Each later frame's GetDpiX and GetDpiY values are compared with the first frame's
            // width and height. Only frames smaller on either axis are adjusted.
            if (picture.GetDpiX() < defaultSize.Width || picture.GetDpiY() < defaultSize.Height)
            {
                SetZeroOriginPosition(picture, defaultSize);
            }
        }
    }

    private static void SetZeroOriginPosition(GifImage frame, Size defaultSize)
    {
        Color fillColor = frame.GetBackgroundColor();
        // The background color is cleared for the two Resize calls and restored in the finally
        // block, even if Resize throws.
        frame.SetBackgroundColor(Color.Empty);
        try
        {
            frame.Resize(frame.GetWidth() + frame.GetDpiX(), frame.GetY() + frame.GetDpiY(), ImageTransform.RightBottomToRightBottom);
            frame.Resize(defaultSize.Width, defaultSize.Height, ImageTransform.LeftTopToLeftTop);
        }
        finally
        {
            frame.SetBackgroundColor(fillColor);
        }
        // After resizing, the frame offsets are reset so the frame sits at the origin.
        frame.SetFrameLeft(0);
        frame.SetFrameTop(0);
    }
}
