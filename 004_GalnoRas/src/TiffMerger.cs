/*
 * Merges pages from several sources into one TIFF held in a memory stream. The first source's
 * image is the target. From each later source that loads as a TIFF, the frames named by
 * GetPageNumbers are copied and appended, then the result is saved. If the first source is not a
 * TIFF, the stream comes back empty.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal sealed class TiffMerger : IStreamProvider3
{
	public Stream MergeWorkbooks(List<SourceItem> pages, DocumentFormat settings)
	{
		TiffImage tiffImage = null;
		Stream stream = new MemoryStream();
		// Needs at least one item; an empty list throws at pages[0].
		using (JpegLoader loader = new JpegLoader(pages[0].LoadStreamIfNeeded(), true))
		{
			if (loader.resource is TiffImage tiffImage2)
			{
				tiffImage = tiffImage2;
			}
			if (tiffImage != null)
			{
				for (int i = 1; i < pages.Count; i++)
				{
					using (JpegLoader pageLoader = new JpegLoader(pages[i].LoadStreamIfNeeded(), true))
					{
						if (pageLoader.resource is TiffImage tiffImage3)
						{
							int[] array = pages[i].GetPageNumbers(tiffImage3.Frames.Length);
							foreach (int num in array)
							{
								// Frame numbers are one-based: number 1 copies Frames[0].
								TiffFrame frame = TiffFrame.CopyFrame(tiffImage3.Frames[num - 1]);
								tiffImage.AddFrame(frame);
							}
						}
					}
				}
				ThumbnailRegistry.Register(tiffImage);
				tiffImage.Save(stream);
			}
			return stream;
		}
	}
}
