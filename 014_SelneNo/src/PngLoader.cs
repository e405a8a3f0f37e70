/*
 * Loads a PNG-style stream chunk by chunk. Load seeks to the start, checks the eight-byte
 * signature, then resolves a handler for each chunk. ApplyChunk folds header, palette,
 * transparency, background, resolution, XMP, timestamp and EXIF blocks into one PngImageState.
 * Chunked data blocks are gathered into a list, a SignatureProvider block ends the scan, and
 * chunks with no handler are skipped. The state and the gathered chunks together build the
 * resulting image.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Png;
using System;
using System.Collections.Generic;

internal sealed class PngLoader : IImageLoader
{
  private static readonly object syncRoot = new object();

  public static bool IsPngSignature(StreamContainer stream)
  {
    bool flag = true;
    byte[] buffer = new byte[8];
    // Reads from the current position and compares against the first eight bytes of
    // SharedBytes.GetSharedBytes(). Any mismatch makes the result false.
    stream.Read(buffer, 0, buffer.Length);
    for (int index = 0; index < 8; ++index)
    {
      if ((int) buffer[index] != (int) SharedBytes.GetSharedBytes()[index])
        flag = false;
    }
    return flag;
  }

  public SelneNo.Image Load(StreamContainer stream, LoadOptions loadOptions)
  {
    stream.SeekBegin();
    if (!PngLoader.IsPngSignature(stream))
      throw new ImageLoadException(StringDecoder.DecodeString(312907980));
    PngStream pngStream = new PngStream(stream.Stream);
    List<ChunkedStream> chunkList = new List<ChunkedStream>();
    PngImageState state = new PngImageState();
    while (pngStream.Position < pngStream.Length)
    {
      ImageLoaderBase handler = FormatHandlerRegistry.ResolveHandler(pngStream);
      if (handler != null)
      {
        SerializableBlock block = handler.LoadImage(pngStream, loadOptions);
        if (!PngLoader.ApplyChunk(block, state))
        {
          if (block is ChunkedStream chunk)
            chunkList.Add(chunk);
          else if (block is SignatureProvider)
            break;
        }
      }
      else
        pngStream.SkipChunk();
    }
    // With no chunked data blocks collected, Load returns null rather than an image.
    return chunkList.Count > 0 ? (SelneNo.Image) new PngImage(new ImageDataSource(state, chunkList, loadOptions)) : (SelneNo.Image) null;
  }

  /// <summary>
  /// Returns true when the block was absorbed into the state. Callers use false to keep data blocks
  /// or to spot a SignatureProvider.
  /// </summary>
  public static bool ApplyChunk(SerializableBlock block, PngImageState state)
  {
    if (block == null)
      return false;
    if (block is HeaderChunk header)
    {
      state.ColorType = header.GetColorType();
      state.BitDepth = header.GetBitDepth();
      state.Height = header.GetHeight();
      state.Width = header.GetWidth();
      state.Interlace = header.GetFilterMethod();
    }
    else
    {
      if (block is PaletteRecordWriter paletteChunk)
        state.Palette = paletteChunk.GetPalette();
      else if (block is PrefixedBlock transparency)
      {
        // Palette alpha is merged only for indexed color, and only when some entry is below 255.
        // This relies on the header and palette having been applied earlier.
        if (state.ColorType == PngColorType.IndexedColor)
        {
          bool flag = false;
          byte[] alphas = transparency.GetData();
          for (int index = 0; index < alphas.Length; ++index)
          {
            if ((int) alphas[index] != (int) byte.MaxValue)
            {
              flag = true;
              break;
            }
          }
          if (flag)
            state.Palette = AlphaPaletteHelper.ApplyAlpha(state.Palette, transparency.GetData());
        }
        else if (state.ColorType == PngColorType.Grayscale || state.ColorType == PngColorType.Truecolor)
        {
          state.WriteTransparentColor = true;
          PngColorType pngColorType = state.ColorType;
          switch (pngColorType)
          {
            case PngColorType.Grayscale:
              byte[] grayData = transparency.GetData();
              if (grayData.Length != 2)
                throw new FrameworkException(string.Empty, (Exception) new PngImageException(StringDecoder.DecodeString(312908702)));
              // Samples are 16-bit big-endian, so bytes 0x00 and 0x80 give gray 128.
              int gray = (int) grayData[0] << 8 | (int) grayData[1];
              state.TransparentColor = SelneNo.Color.FromArgb(gray, gray, gray);
              break;
            case PngColorType.Truecolor:
              byte[] rgbData = transparency.GetData();
              if (rgbData.Length != 6)
                throw new FrameworkException(string.Empty, (Exception) new PngImageException(StringDecoder.DecodeString(312908702)));
              int red = (int) rgbData[0] << 8 | (int) rgbData[1];
              int green = (int) rgbData[2] << 8 | (int) rgbData[3];
              int blue = (int) rgbData[4] << 8 | (int) rgbData[5];
              state.TransparentColor = SelneNo.Color.FromArgb(red, green, blue);
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }
      else if (block is ResourceDataBlock background)
      {
        state.HasBackgroundColor = true;
        state.BackgroundColor = SelneNo.Color.FromArgb(background.GetLabel());
      }
      else if (block is ImageHeader physical)
      {
        state.WriteResolution = true;
        // Converts per-meter to per-inch by dividing by 39.3701. For example, 3780 per meter
        // rounds to 96.
        state.HorizontalResolution = Math.Round(physical.GetLevel() / 39.3701);
        state.VerticalResolution = Math.Round(physical.GetOffset() / 39.3701);
      }
      else if (block is HeaderBlock xmpBlock)
      {
        if (xmpBlock.GetPayload2() != null)
          state.XmpData = SelneNo.Xmp.XmpPacketWrapper.cxnv(xmpBlock.GetPayload2());
      }
      else if (block is TimestampBlock timestamp)
        state.SetLabel(timestamp.GetTimestamp().ToString(StringDecoder.DecodeString(312641521)));
      else if (block is ExifMetadataBlock exif)
        state.ExifData = exif.GetExifData();
      else
        return false;
    }
    return true;
  }
}
