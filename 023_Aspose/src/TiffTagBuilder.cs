/*
 * Builds a tag list that describes an image source. The list holds a format kind derived from the
 * source's depth flags and a page count. For a multi-frame image whose active frame has a
 * directory, it also holds an IfdWriter entry with CMYK-related settings. Page counting depends on
 * the source type and uses FilterVisible to drop frames flagged as reduced resolution.
 */
using System;
using System.Collections.Generic;

internal static class TiffTagBuilder {
    public static EntryList2 BuildTags(BindingSource source) {
        EntryList2 tags = new EntryList2();
        tags.GetEntries().Add(new ListEntry(TagIds.ImageFormat, (object)TiffTagBuilder.ToFormatKind(source.Depth())));
        tags.GetEntries().Add(new ListEntry(TagIds.PageCount, (object)TiffTagBuilder.CountPages(source)));

        if (source is MultiFrameImage) {
            MultiFrameImage image = (MultiFrameImage)source;
            if (image.GetActiveFrame()?.GetPalette() != null) {
                TiffDirectory directory = image.GetActiveFrame().GetPalette();
                // True only for Separated photometric with exactly four equal samples of 8 or 16
                // bits and compression None, Lzw2, Jpeg or Packbits; for example {8,8,8,8} with
                // Lzw2 passes, while {8,8,8,16} fails. The null and length checks run first, so
                // the later [0] reads cannot go out of range.
                bool isCmyk = (
                    directory.GetPhotometric() == PhotometricInterpretation.Separated && directory.GetBitsPerSample() != null && directory.GetBitsPerSample().Length == 4 && directory.GetBitsPerSample()[1] == directory.GetBitsPerSample()[0] && directory.GetBitsPerSample()[2] == directory.GetBitsPerSample()[0] && directory.GetBitsPerSample()[3] == directory.GetBitsPerSample()[0]) && (directory.GetBitsPerSample()[0] == 8 || directory.GetBitsPerSample()[0] == 16) && (directory.GetCompression() == TiffCompression.None || directory.GetCompression() == TiffCompression.Lzw2 || directory.GetCompression() == TiffCompression.Jpeg || directory.GetCompression() == TiffCompression.Packbits);

                // Treated as associated when there are no extra samples or when the first extra
                // sample equals 1.
                bool associatedAlpha = (directory.GetExtraSamples() == null || directory.GetExtraSamples().Length == 0 || directory.GetExtraSamples()[0] == 1);

                List<ListEntry> entries = tags.GetEntries();
                Guid key = TagIds.CmykInfo;
                IfdWriter writer = new IfdWriter();
                writer.SetIsCmyk(isCmyk);
                writer.SetAssociatedAlpha(associatedAlpha);
                writer.SetPhotometric((int)(ushort)directory.GetPhotometric());
                writer.SetBitDepth((int)directory.GetBitsPerSample()[0]);
                writer.SetSamplesPerPixel((int)directory.GetSamplesPerPixel());
                entries.Add(new ListEntry(key, writer));
            }
        }
        return tags;
    }

    public static TiffImage[] FilterVisible(TiffImage[] frames) {
        // Keeps frames that have no directory or whose subfile type lacks the ReducedResolution
        // bit.
        return Array.FindAll(frames, frame => frame.GetPalette() == null || (frame.GetPalette().GetSubFileType() & FrameFlags.ReducedResolution) == 0);
    }

    /// <summary>
    /// Flags are tested in a fixed order and the first one fully present wins, so a value with both
    /// the Bmp and Png bits maps to Bmp.
    /// </summary>
    private static ImageFormatKind ToFormatKind(ImageFormat2 format) {
        if ((format & ImageFormat2.Bmp) == ImageFormat2.Bmp) return ImageFormatKind.Bmp;
        if ((format & ImageFormat2.Png) == ImageFormat2.Png) return ImageFormatKind.Png;
        if ((format & ImageFormat2.Jpeg) == ImageFormat2.Jpeg) return ImageFormatKind.Jpeg;
        if ((format & ImageFormat2.Gif) == ImageFormat2.Gif) return ImageFormatKind.Gif;
        if ((format & ImageFormat2.Tiff) == ImageFormat2.Tiff) return ImageFormatKind.Tiff;
        if ((format & ImageFormat2.Ico) == ImageFormat2.Ico) return ImageFormatKind.Icon;
        return ImageFormatKind.Unsupported;
    }

    /// <summary>
    /// ChunkSequence counts only its BlockInfo pages, MultiFrameImage counts only visible frames,
    /// ItemGroup uses its child count, and any other source counts as one page.
    /// </summary>
    private static int CountPages(BindingSource source) {
        if (source is ChunkSequence sequence) {
            return Array.FindAll(sequence.GetPages(), page => page is BlockInfo).Length;
        }

        if (source is MultiFrameImage image) {
            return TiffTagBuilder.FilterVisible(image.GetFrames()).Length;
        }

        if (source is ItemGroup group) {
            return ((ImageSource)group).Children();
        }

        return 1;
    }
}
