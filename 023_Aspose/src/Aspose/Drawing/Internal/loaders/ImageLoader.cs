/*
 * Decodes images from files or streams into DecodedImage results and encodes pixel sources back to
 * files or streams, including multi-frame output. Decoding takes two passes. The first pass reads
 * metadata, palette, bit depth and resolution from the original stream and keeps an in-memory
 * copy. A delegate later re-decodes that copy in a pixels-only pass. Saving builds codec image
 * data from the encode options. It then writes one image, or in append mode adds a frame to a TIFF
 * or chunk container kept on the options between calls, or rewrites a GIF read back from its
 * source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.loaders
{
	internal sealed class ImageLoader : ImageLoaderBase
	{
		public ImageLoader() : base()
		{
		}
		/// <summary>
		/// The file is opened read-only and closed when LoadStream returns; the result's lazy
		/// pixels come from the in-memory copy, not the file.
		/// </summary>
		public DecodedImage LoadFile(string path, DecodeOptions options)
		{
			using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				return LoadStream(stream, options);
			}
		}
		public DecodedImage LoadStream(System.IO.Stream stream, DecodeOptions options)
		{
			return this.Decode(stream, options, false);
		}
		private DecodedImage Decode(System.IO.Stream stream, DecodeOptions options, bool pixelsOnly)
		{
			ColorSpace3 image;
			DecodedImage.LazyPixels lazyPixels = null;
			if (!pixelsOnly)
			{
				// The whole stream is copied so the pixel delegate can decode after the caller's
				// stream is gone; each delegate call rewinds the copy first, so it can run more
				// than once.
				stream.Seek(0, SeekOrigin.Begin);
				System.IO.MemoryStream buffer = ImageSource2.CopyToMemory(stream);
				lazyPixels = new DecodedImage.LazyPixels(() => this.Decode(buffer, options, true).GetPixels());
			}
			// The stream must be seekable; both passes decode from position 0.
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			try
			{
				// The loaded image is disposed on return, so everything the result needs is read
				// out inside this block.
				using (ImageBase loaded = ImageBase.LoadFromStream(stream))
				{
					image = loaded as ColorSpace3;
					ChunkSequence sequence = image as ChunkSequence;
					if (sequence != null && sequence.GetImages().Length > 0)
					{
						// Without a requested index, or with one outside the sequence, the last image
						// of the sequence is used.
						int frameIndex = options != null && options.GetFrameIndex().HasValue && options.GetFrameIndex().Value >= 0 && options.GetFrameIndex().Value < sequence.GetImages().Length ? options.GetFrameIndex().Value : sequence.GetImages().Length - 1;
						image = sequence.GetImages()[frameIndex] as ColorSpace3;
					}
					if (image == null)
					{
						throw new System.ArgumentException(ResourceCache.Lookup(596787352));
					}
					// A TIFF frame index outside the frame array leaves the active frame as
					// loaded.
					if (options != null && options.GetFrameIndex().HasValue && image is TiffImage)
					{
						TiffImage tiff = (TiffImage)image;
						ProcessorOptions[] tiffFrames = ImageHelper.ToFrameArray(tiff.GetFrames());
						if (tiffFrames != null && tiffFrames.Length > options.GetFrameIndex().Value && options.GetFrameIndex().Value >= 0)
						{
							tiff.SetActiveFrame(tiffFrames[options.GetFrameIndex().Value]);
						}
					}
					MetadataCollection metadata = ImageHelper.ReadMetadata(loaded);
					// Only the pixels-only pass reads pixels; the first pass leaves them null for
					// the lazy delegate.
					int[] pixels = pixelsOnly ? image.LoadArgbPixels(((ImageBase)image).GetBounds()) : null;
					ColorTable palette = image.GetPalette();
					GridSource grid = image as GridSource;
					// A grayscale grid with color mode kind 0 gets a 256-entry ramp in place of
					// any palette, where entry i has red, green and blue all equal to i.
					if (grid != null && ((ColorSpace3)grid).IsGrayscale() && (int)((ColorSpace3)grid).GetColorMode().GetKind() == 0)
					{
						int[] grayPalette = new int[256];
						for (int i = 0; i < grayPalette.Length; i++)
						{
							grayPalette[i] = (Color2.FromRgb(i, i, i)).ToArgb();
						}
						palette = new ArrayColorTable(grayPalette);
					}
					// A 1-bit TIFF frame with no palette gets two entries from its photometric
					// value: MinIsWhite maps index 0 to white and 1 to black, and MinIsBlack does
					// the reverse.
					if (image is TiffImage && palette == null)
					{
						TiffImage tiffImage = (TiffImage)image;
						if (tiffImage.GetActiveFrame() != null && tiffImage.GetActiveFrame().GetOptions() != null)
						{
							CompressionOptions frameOptions = tiffImage.GetActiveFrame().GetOptions();
							if (frameOptions.GetBitsPerSample() == 1)
							{
								if (frameOptions.GetPhotometric() == Photometric.MinIsWhite || frameOptions.GetPhotometric() == Photometric.MinIsBlack)
								{
									int[] bilevelPalette = new int[2];
									if (frameOptions.GetPhotometric() == Photometric.MinIsWhite)
									{
										bilevelPalette[0] = (Color2.White()).ToArgb();
										bilevelPalette[1] = (Color2.Black()).ToArgb();
									}
									else
									{
										bilevelPalette[0] = (Color2.Black()).ToArgb();
										bilevelPalette[1] = (Color2.White()).ToArgb();
									}
									palette = new ArrayColorTable(bilevelPalette);
								}
							}
						}
					}
					if (pixelsOnly)
					{
						// Pixels equal to the declared transparent color become 0.
						DecodedImage2 transparentSource = image as DecodedImage2;
						if (transparentSource != null && ((ColorSpace3)transparentSource).GetTransparentFlag())
						{
							int transparentArgb = ((ColorSpace3)transparentSource).GetTransparentColor().ToArgb();
							for (int i = 0; i < pixels.Length; i++)
							{
								if (pixels[i] == transparentArgb)
								{
									pixels[i] = 0;
								}
							}
						}
					}
					if (((ImageBase)image).GetFileFormat() == ImageFormat2.Gif)
					{
						FrameSequence gif = (FrameSequence)image;
						Color2? transparentColor;
						if (((ColorSpace3)gif).GetTransparentFlag())
						{
							transparentColor = ((ColorSpace3)gif).GetTransparentColor();
						}
						else
						{
							transparentColor = null;
						}
						// For GIF frame index n > 0, frames 1 to n are activated in turn. Index 0,
						// or one not below the frame count, skips the walk.
						if (options != null && options.GetFrameIndex().HasValue && options.GetFrameIndex().Value > 0)
						{
							FrameItem[] frames = System.Array.FindAll(gif.GetBlocks(), item => item is GifFrame);
							if (frames.Length > options.GetFrameIndex().Value)
							{
								for (int i = 1; i <= options.GetFrameIndex().Value; i++)
								{
									GifFrame frame = (GifFrame)frames[i];
									gif.SetActiveFrame(frame);
									if (pixelsOnly)
									{
										int[] framePixels = ((ColorSpace3)gif).LoadArgbPixels(((ImageBase)image).GetBounds());
										if (pixels.Length == framePixels.Length)
										{
											// When the previous frame's CreateStandaloneFrame()
											// gives 0, zero pixels in the new frame take the
											// accumulated pixels, drawing it over the earlier
											// frames. Otherwise the frame may only update the
											// transparent color. A frame with a different pixel
											// count replaces the pixels without this step.
											if ((int)(frames[i - 1] as GifFrame).CreateStandaloneFrame() == 0)
											{
												for (int j = 0; j < framePixels.Length; j++)
												{
													if (framePixels[j] == 0)
													{
														framePixels[j] = pixels[j];
													}
												}
											}
											else if (((ColorSpace3)frame).GetTransparentFlag())
											{
												transparentColor = ((ColorSpace3)frame).GetTransparentColor();
											}
										}
										pixels = framePixels;
									}
									else if ((int)(frames[i - 1] as GifFrame).CreateStandaloneFrame() != 0 && ((ColorSpace3)frame).GetTransparentFlag())
									{
										transparentColor = ((ColorSpace3)frame).GetTransparentColor();
									}
								}
							}
						}
						if (transparentColor.HasValue)
						{
							metadata.GetEntries().Add(new MetadataEntry(MetadataKeys.TransparentColor, transparentColor.Value.ToArgb()));
						}
						if (gif.GetActiveFrame() != null)
						{
							// The active frame's own palette, when present, replaces the one found
							// so far.
							palette = gif.GetActiveFrame().GetPalette() != null ? gif.GetActiveFrame().GetPalette() : palette;
						}
					}
					BitmapFormat format = BitmapFormat.Argb;
					PaletteEntries paletteEntries = null;
					int bitsPerPixel = ((ImageBase)image).GetBitsPerPixel();
					// An 8-bit PNG whose palette is exactly black then white is reported as 1 bit;
					// otherwise, one with alpha is reported as 32 bits.
					if (bitsPerPixel == 8 && ((ImageBase)image).GetFileFormat() == ImageFormat2.Png)
					{
						if (palette != null && palette.GetCount() == 2)
						{
							if ((palette.GetArgb(0)) == Color2.Black().ToArgb())
							{
								if ((palette.GetArgb(1)) == Color2.White().ToArgb())
								{
									bitsPerPixel = 1;
								}
							}
						}
						if (bitsPerPixel != 1 && image.HasAlpha())
						{
							bitsPerPixel = 32;
						}
					}
					// Depths of 2 to 7 bits widen to 8, and the entry count is capped at 2^bits. A
					// 4-bit image with 16 entries becomes 8 bits with all 16 kept; a 1-bit image
					// with 4 entries keeps 2.
					if (palette != null && palette.GetCount() > 0 && bitsPerPixel <= 8)
					{
						bitsPerPixel = ImageLoader.NormalizeBitsPerPixel(bitsPerPixel);
						int entryCount = palette.GetCount();
						int maxEntries = (int)System.Math.Pow(2, bitsPerPixel);
						if (entryCount > maxEntries)
						{
							entryCount = maxEntries;
						}
						paletteEntries = new PaletteEntries();
						paletteEntries.SetEntries(new ArgbColor2[entryCount]);
						for (int i = 0; i < entryCount; i++)
						{
							ArgbColor2 entry = new ArgbColor2();
							entry.SetArgb(palette.GetArgb(i));
							paletteEntries.GetEntries()[i] = entry;
						}
						FrameSequence frameSequence = image as FrameSequence;
						if (frameSequence != null)
						{
							GifFrame activeFrame = frameSequence.GetActiveFrame();
							// The GIF transparent index, when it falls inside the copied entries,
							// becomes an all-zero color.
							if (((ColorSpace3)activeFrame).GetTransparentFlag() && activeFrame.GetGraphicControl().GetTransparentIndex() < paletteEntries.GetEntries().Length)
							{
								paletteEntries.GetEntries()[(int)activeFrame.GetGraphicControl().GetTransparentIndex()] = new ArgbColor2(0, 0, 0, 0);
							}
						}
					}
					else if (bitsPerPixel != 24 && image is TransparencyChunk)
					{
						TransparencyChunk bitmap = image as TransparencyChunk;
						// A non-palette, non-24-bit image with header flags 3 falls back from Argb
						// to Rgb unless a V4 header reports a nonzero ColorsImportant().
						if (bitmap.GetHeader().GetFlags() == 3u)
						{
							bool hasAlphaMask = false;
							BitmapV4Header v4Header = bitmap.GetHeader() as BitmapV4Header;
							if (v4Header != null)
							{
								hasAlphaMask = v4Header.ColorsImportant() != 0;
							}
							if (hasAlphaMask == false)
							{
								format = BitmapFormat.Rgb;
							}
						}
					}
					System.Collections.Generic.List<PropertyData> properties = new System.Collections.Generic.List<PropertyData>();
					MetadataUtils.CopyProperties(image, properties);
					double horizontalResolution = image.GetHorizontalResolution();
					double verticalResolution = image.GetVerticalResolution();
					// Resolution the file does not declare is reported as 0 in both directions.
					if (!ImageLoader.HasResolution(image))
					{
						horizontalResolution = 0;
						verticalResolution = 0;
					}
					DecodedImage result = new DecodedImage(pixels, lazyPixels, metadata, properties, ((ImageBase)image).GetBounds(), image.GetRawDataFormat(), bitsPerPixel, format, paletteEntries, horizontalResolution, verticalResolution);
					return result;
				}
			}
			catch (ChunkFormatException ex)
			{
				// Chunk format errors reach callers as ArgumentException with the same message;
				// other exceptions pass through unchanged.
				throw new System.ArgumentException(ex.Message);
			}
		}
		public void SaveFile(ImageSource2 source, string path, EncodeOptions options)
		{
			IImageData imageData = ImageLoader.CreateImageData(source, options);
			imageData.SetSource(new FileSource(path, false));
			this.SaveImage(source, imageData, options);
		}
		public void SaveToStream(ImageSource2 source, System.IO.Stream stream, EncodeOptions options)
		{
			IImageData imageData = ImageLoader.CreateImageData(source, options);
			imageData.SetSource(new ColorProfile(stream));
			this.SaveImage(source, imageData, options);
		}
		private void SaveImage(ImageSource2 source, IImageData imageData, EncodeOptions options)
		{
			FrameInfo frameInfo = imageData as FrameInfo;
			CompressionOptions tiffOptions = imageData as CompressionOptions;
			BitmapSource containerOptions = imageData as BitmapSource;
			// In append mode, TIFF, GIF and container image data go to their frame savers, checked
			// in that order. Every other case, including a first frame saved in a non-append mode,
			// goes through SaveSingle.
			if (options.GetSaveMode() != SaveMode.AppendFrames || (options.GetSaveMode() == SaveMode.AppendFrames && frameInfo == null && tiffOptions == null && containerOptions == null))
			{
				this.SaveSingle(source, imageData, options);
			}
			else if (tiffOptions != null)
			{
				this.SaveTiffFrame(source, tiffOptions, options);
			}
			else if (frameInfo != null)
			{
				this.SaveGifFrames(source, frameInfo, options);
			}
			else if (containerOptions != null)
			{
				this.SaveContainerFrame(source, containerOptions, options);
			}
		}
		private void SaveSingle(ImageSource2 source, IImageData imageData, EncodeOptions options)
		{
			// For TIFF or container data whose format has a default, a call that is not the last
			// frame keeps the image open as the options' container for later append calls;
			// otherwise the image is saved and disposed at once.
			if ((imageData is CompressionOptions || imageData is BitmapSource) && ImageCodecFactory.HasDefaultFormat(options.GetFormat()) && options.IsLastFrame() == false)
			{
				ImageBase image = this.CreateImage(source, options.GetPixels(), imageData);
				image.SaveToSource();
				options.SetContainer(image);
			}
			else
			{
				using (ImageBase image = this.CreateImage(source, options.GetPixels(), imageData))
				{
					image.SaveToSource();
				}
			}
		}
		private void SaveTiffFrame(ImageSource2 source, CompressionOptions imageData, EncodeOptions options)
		{
			TiffImage container = options.GetContainer() as TiffImage;
			// The frame is built on a copy of the image data with a fresh memory-stream target, so
			// creating it writes nothing to the container's output.
			CompressionOptions frameOptions = (CompressionOptions)((IImageData)imageData).CreateCopy();
			((IImageData)frameOptions).SetSource(new ColorProfile(new System.IO.MemoryStream()));
			TiffImage frameImage = (TiffImage)this.CreateImage(source, options.GetPixels(), frameOptions);
			// A 1-bit frame is saved to memory and reloaded, so the frame that gets added is the
			// decoded form of its encoded bytes.
			if (((ImageBase)frameImage).GetBitsPerPixel() == 1)
			{
				System.IO.MemoryStream buffer = new System.IO.MemoryStream();
				((DocumentBase)frameImage).SaveToStream(buffer);
				frameImage.Dispose();
				buffer.Seek(0, SeekOrigin.Begin);
				frameImage = ImageBase.LoadFromStream(buffer) as TiffImage;
			}
			container.AddFrame(new ProcessorOptions((ColorSpace3)frameImage, frameOptions));
			// On the last frame, the container is saved and disposed and null is stored back,
			// which ends the sequence; otherwise the same container is stored for the next call.
			if (options.IsLastFrame())
			{
				container.SetNotificationsSuppressed(false);
				container.SaveToSource();
				container.Dispose();
				container = null;
			}
			options.SetContainer(container);
		}
		private void SaveGifFrames(ImageSource2 source, FrameInfo frameInfo, EncodeOptions options)
		{
			System.Collections.Generic.List<PropertyData> properties = options.GetProperties();
			// The GIF already written is loaded back from its file or stream, the new frames are
			// appended, and the whole sequence is saved to the same source.
			FrameSequence sequence = ImageLoader.OpenSource(frameInfo.GetSource()) as FrameSequence;
			IImageData frameData = ((IImageData)frameInfo).CreateCopy();
			frameData.SetSource(new ColorProfile(new System.IO.MemoryStream()));
			using (sequence)
			{
				using (ImageBase frames = this.CreateImage(source, options.GetPixels(), frameData))
				{
					foreach (ImageBase frame in ((FrameSequence)frames).GetImages())
					{
						ColorSpace3 frameImage = frame as ColorSpace3;
						if (frameImage != null)
						{
							sequence.AddBlock(new GifFrame(frameImage));
						}
					}
					// Blocks are fixed up only when a GIF frame comes before any graphic control
					// block.
					bool hasFrame = false;
					foreach (FrameItem block in sequence.GetBlocks())
					{
						if (block is GifFrame)
						{
							hasFrame = true;
							break;
						}
						if (block is GraphicControlBlock)
						{
							break;
						}
					}
					if (hasFrame)
					{
						FrameItem[] blocks = sequence.GetBlocks();
						// An application extension found past position 0 moves to the front;
						// FindIndex gives −1 when there is none.
						int extensionIndex = System.Array.FindIndex(blocks, item => item is ApplicationExtension);
						if (extensionIndex > 0)
						{
							sequence.RemoveBlock(blocks[extensionIndex]);
							sequence.InsertBlock(0, blocks[extensionIndex]);
							blocks = sequence.GetBlocks();
						}
						// Each frame with no control block between it and the previous frame gets
						// one inserted before it. [Frame, Frame] becomes [Control, Frame, Control,
						// Frame], because each insert shifts the frame to i+1, where the backward
						// search then finds the new block.
						for (int i = 0; i < blocks.Length; i++)
						{
							if (blocks[i] is GifFrame)
							{
								bool hasControl = false;
								for (int j = i - 1; j >= 0; j--)
								{
									if (blocks[j] is GifFrame)
									{
										break;
									}
									if (blocks[j] is GraphicControlBlock)
									{
										hasControl = true;
										break;
									}
								}
								if (hasControl == false)
								{
									sequence.InsertBlock(i, new GraphicControlBlock());
									blocks = sequence.GetBlocks();
								}
							}
						}
					}
					MetadataUtils.ApplyProperties(MetadataUtils.Merge(source.GetProperties(), properties), (ColorSpace3)sequence);
					sequence.SaveToSource();
				}
			}
		}
		private void SaveContainerFrame(ImageSource2 source, BitmapSource imageData, EncodeOptions options)
		{
			ChunkSequence container = options.GetContainer() as ChunkSequence;
			BitmapSource frameOptions = (BitmapSource)((IImageData)imageData).CreateCopy();
			frameOptions.SetSource(new ColorProfile(new System.IO.MemoryStream()));
			ImageBase frameImage = this.CreateImage(source, options.GetPixels(), frameOptions);
			container.AddImage(frameImage);
			// As in SaveTiffFrame, the last frame saves, disposes and clears the container.
			if (options.IsLastFrame())
			{
				container.SaveToSource();
				container.Dispose();
				container = null;
			}
			options.SetContainer(container);
		}
		private ImageBase CreateImage(ImageSource2 source, int[] pixels, IImageData imageData)
		{
			RasterImageSource raster = source as RasterImageSource;
			if (raster != null)
			{
				PaletteImageData paletteData = imageData as PaletteImageData;
				// For palette output from a raster source, zero pixels take the background color,
				// which writes into the options' own pixel array.
				if (paletteData != null && ((IImageData)paletteData).CreateCopy() != null)
				{
					for (int i = 0; i < pixels.Length; i++)
					{
						if (pixels[i] == 0)
						{
							pixels[i] = raster.GetBackgroundColor().ToArgb();
						}
					}
				}
			}
			IntArrayOps.ClearRange(pixels, source.GetWidth(), source.GetHeight());
			ColorSpace3 image = (ColorSpace3)ImageBase.Create(imageData, source.GetWidth(), source.GetHeight(), pixels);
			if (imageData is FrameInfo)
			{
				((ImageBase)image).SetNotificationsSuppressed(true);
			}
			image.SaveArgbPixels(((ImageBase)image).GetBounds(), pixels);
			if (source.GetProperties().Count > 0)
			{
				MetadataUtils.ApplyProperties(source.GetProperties(), image);
			}
			return (ImageBase)image;
		}
		/// <summary>
		/// Reloads an image from a file path or a stream source; any other source type gives null.
		/// </summary>
		private static ImageBase OpenSource(RecordBase3 source)
		{
			if (source is FileSource)
			{
				return ImageBase.LoadFromFile((source as FileSource).FilePath);
			}
			else if (source is ColorProfile)
			{
				return ImageBase.LoadFromStream((source as ColorProfile).GetStream());
			}
			return null;
		}
		/// <summary>
		/// A TIFF needs both X and Y resolution on its active frame, and a DecodedImage2 asks its
		/// header. A grid needs both resolution values or a density with nonzero units. Any other
		/// image counts as having resolution.
		/// </summary>
		private static bool HasResolution(ColorSpace3 image)
		{
			TiffImage tiff = image as TiffImage;
			if (tiff != null)
			{
				return tiff.GetActiveFrame().GetOptions().GetXResolution() != null && tiff.GetActiveFrame().GetOptions().GetYResolution() != null;
			}
			DecodedImage2 decoded = image as DecodedImage2;
			if (decoded != null)
			{
				return decoded.GetHeader().HasResolution();
			}
			GridSource grid = image as GridSource;
			return grid == null || (grid.GetResolutionInfo() != null && grid.GetResolutionInfo().GetXResolution() != null && grid.GetResolutionInfo().GetYResolution() != null || grid.GetDensity() != null && (byte)grid.GetDensity().GetUnits() != 0);
		}
		/// <summary>
		/// 1 stays 1, 2 to 8 become 8, and any other value, such as 24 or 32, is returned
		/// unchanged.
		/// </summary>
		private static int NormalizeBitsPerPixel(int bitsPerPixel)
		{
			switch (bitsPerPixel)
			{
				case 1:
					return 1;
				case 8:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
					return 8;
			}
			return bitsPerPixel;
		}
		private static IImageData CreateImageData(ImageSource2 source, EncodeOptions options)
		{
			PaletteEntries palette = null;
			ArgbColor2 background = null;
			RasterImageSource raster = source as RasterImageSource;
			if (raster != null)
			{
				palette = raster.GetPalette();
				// The background color is taken only for BMP output.
				if (options.GetColorSpaceKind() == ColorSpaceKind.Bmp)
				{
					background = raster.GetBackgroundColor();
				}
			}
			return ImageCodecFactory.CreateImage(options.GetColorSpaceKind(), options.GetFormat(), options.GetCompression(), options.GetHorizontalResolution(), options.GetVerticalResolution(), ImageLoader.BuildColorTable(palette, background));
		}
		/// <summary>
		/// Returns null without a palette. When a background is given, entries whose ARGB is 0 take
		/// the background's ARGB instead.
		/// </summary>
		private static ColorTable BuildColorTable(PaletteEntries palette, ArgbColor2 background)
		{
			if (palette == null || palette.GetEntries() == null)
			{
				return null;
			}
			int[] colors = new int[palette.GetEntries().Length];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = (palette.GetEntries()[i]).ToArgb();
				if (background != null && colors[i] == 0)
				{
					colors[i] = background.ToArgb();
				}
			}
			return new ArrayColorTable(colors);
		}
	}

}
