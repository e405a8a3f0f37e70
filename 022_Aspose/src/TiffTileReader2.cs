/*
 * Reads raw pixel data for a part rectangle of a TIFF image. The constructor derives per-plane row
 * sizes and splits the strip-offset table into one slice per plane. ReadRawTile picks between
 * GetImageData and GetTilesData and records the part's top edge in currentAvailableTop.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffTileReader2 : TiffRawDataLoaderBase
{
	private readonly TiffTileLoader2 tiffImage;

	private readonly StripIndex stripIndex;

	private readonly int bitsPerPixel;

	private readonly int planeCount;

	private readonly int rightShift;

	private readonly int leftShift;

	private readonly int lastByteIndex;

	private readonly int bytesPerRow;

	private readonly uint[][] offsets;

	private readonly IStateMachine2 imageLoader;

	private int currentAvailableTop;

	private int nextStripToLoadTop;

	public TiffTileReader2(TiffTileLoader2 tiffImage, TiffStreamReader dataReader, RawDataSettings settings, IPartialRawDataLoader loader, Rectangle partRectangle) : base(dataReader, settings, loader, tiffImage)
	{
		this.tiffImage = tiffImage;
		leftShift = partRectangle.Left;
		rightShift = partRectangle.Right;
		planeCount = GetTiffData().yxw;
		imageLoader = tiffImage.CreatePixelLoader(TargetSettings, GetTiffData(), partRectangle);
		bitsPerPixel = GetTiffData().yxv;
		// Example: 24 bits per pixel, asnx() of 10 and 3 planes give (240 + 7) / 8 / 3 = 10 bytes
		// per row and a lastByteIndex of (240 - 1) / 8 / 3 = 9.
		bytesPerRow = (bitsPerPixel * tiffImage.asnx() + 7) / 8 / planeCount;
		lastByteIndex = (bitsPerPixel * tiffImage.asnx() - 1) / 8 / planeCount;
		uint[] array = tiffImage.asny().aodj(TiffTags.StripOffsets);
		stripIndex = new StripIndex(tiffImage.zhs(), array.Length / planeCount, tiffImage.zhv());
		offsets = new uint[planeCount][];
		int num = array.Length / planeCount;
		uint[] source = tiffImage.asny().aodj(TiffTags.StripOffsets);
		// The offsets are split into equal consecutive slices; e.g. 12 offsets and 3 planes give
		// plane 1 the entries 4 to 7, and any remainder is dropped.
		for (int i = 0; i < planeCount; i++)
		{
			array = new uint[num];
			Array.Copy(source, i * num, array, 0, num);
			offsets[i] = array;
		}
	}

	protected override byte[] ReadRawTile(Rectangle shiftedPartRectangle)
	{
		int top = shiftedPartRectangle.Top;
		byte[] result;
		// YCbCr data not compressed as JPEG or OJPEG goes through GetImageData; all other data
		// goes through GetTilesData.
		if (GetTiffData().yxr == TiffPhotometrics.Ycbcr && tiffImage.asnz() != TiffCompressions.Jpeg && tiffImage.asnz() != TiffCompressions.Ojpeg)
		{
			result = GetImageData(shiftedPartRectangle);
		}
		else
		{
			result = GetTilesData(shiftedPartRectangle);
		}
		currentAvailableTop = top;
		return result;
	}
}
