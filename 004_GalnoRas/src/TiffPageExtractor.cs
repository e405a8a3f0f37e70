/*
 * Builds a TIFF from chosen pages: the input is copied to memory, the copy is cut to its first
 * frame, then refilled with the original's frames named by the layout's one-based shard ids. Input
 * that is not a TIFF comes back as the plain copy.
 */
using System.IO;

using SelneNo.FileFormats.Tiff;

internal sealed class TiffPageExtractor : IStreamTransform
{
	public Stream Transform(Stream stream, ShardLayout layout)
	{
		stream.Position = 0;
		using (var loadedTiff = new JpegLoader(stream, true))
		{
			MemoryStream result = StreamHelper2.CopyToMemory(stream);
			TiffImage loadedImage = loadedTiff.resource as TiffImage;
			if (loadedImage != null)
			{
				using (var mergeTiff = new JpegLoader(result, true))
				{
					TiffImage mergeImage = mergeTiff.resource as TiffImage;
					if (mergeImage != null)
					{
						// Frame 0 is kept so the first chosen page can replace it instead of being
						// appended.
						for (int i = mergeImage.Frames.Length - 1; i > 0; i--)
						{
							mergeImage.RemoveFrame(i);
						}

						for (int i = 0; i < layout.GetShardIds().Count; i++)
						{
							// Without a license, adding stops at three frames. Ids [4, 2] give
							// original frames 4 then 2.
							if (mergeImage.Frames.Length < 3 || GalnoRas.Merger.License.IsLicensed)
							{
								TiffFrame loadedFrame = TiffFrame.CopyFrame(loadedImage.Frames[layout.GetShardIds()[i] - 1]);

								if (i == 0)
								{
									mergeImage.ReplaceFrame(0, loadedFrame);
								}
								else
								{
									mergeImage.AddFrame(loadedFrame);
								}
							}
						}
						mergeImage.Save();
						StreamUtilities2.ResetPosition(result);
					}
				}
			}

			return result;
		}
	}
}
