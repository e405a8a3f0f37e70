/*
 * Loads DICOM pixels and forwards them as 32-bit ARGB to a target loader. RGB integer blocks pass
 * straight through. Other blocks are averaged to gray, packed into sample bytes and run through a
 * DicomWindowLut, and the part inside region is passed on. ReadPixels validates, seeks to the
 * image data offset and, for photometric kinds 0 to 2, hands the reading to a shared script
 * engine.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal class DicomPixelLoader2 : DicomPixelLoaderBase, IPartialArgb32PixelLoader, IPartialRawDataLoader, IScaler
{
	private IPartialArgb32PixelLoader targetLoader;

	private Rectangle region;

	public DicomPixelLoader2(Stream A_1, DicomImageInfo A_2, DicomImageBase A_3) : base(A_1, A_2, A_3)
	{
		DicomLoadOptions loadOptions = A_3 as DicomLoadOptions;
		// Only photometric kinds below 3 set the aqoz flag on the options. Other kinds leave the
		// options untouched.
		if (loadOptions != null && this.photometricKind < 3)
		{
			loadOptions.aqoz(true);
		}
	}

	public long Scale(long A_1)
	{
		// Multiplies by 4, so 10 becomes 40.
		return A_1 * 4L;
	}

	public void Process(Rectangle A_1, byte[] A_2, Point A_3, Point A_4)
	{
		Process(A_1, A_2, A_3, A_4, null);
	}

	public virtual void Process(Rectangle A_1, byte[] A_2, Point A_3, Point A_4, LoadOptions A_5)
	{
		int[] array;
		// Pixels outside region are dropped. An empty intersection sends nothing to the target
		// loader.
		Rectangle rectangle = Rectangle.Intersect(A_1, region);
		if (rectangle.Width > 0 && rectangle.Height > 0)
		{
			DicomWindowLut lut = new DicomWindowLut(this.GetImageInfo(), A_2, true);
			int[] array2 = lut.ComputeLookupTable();
			// When the block lies fully inside region, the lookup result is used as is, with no
			// copy.
			if (rectangle == A_1)
			{
				array = array2;
			}
			else
			{
				array = new int[rectangle.Width * rectangle.Height];
				// Gives the offset of the intersection's first pixel in the row-major block. For
				// example, a block at (0,0) with width 10 and an intersection at (2,1) give 2 +
				// 1*10 = 12.
				int left = (rectangle.Left - A_1.Left) + (rectangle.Top - A_1.Top) * A_1.Width;
				int row = 0;
				for (int i = 0; i < rectangle.Height; i++)
				{
					// Each intersection row starts A_1.Width further on in the source and
					// rectangle.Width further on in the packed result.
					int sourceIndex = left + i * A_1.Width;
					int destinationIndex = row++ * rectangle.Width;
					Array.Copy(array2, sourceIndex, array, destinationIndex, rectangle.Width);
				}
			}
			targetLoader.Process(rectangle, array, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
		}
	}

	public void Process(Rectangle A_1, int[] A_2, Point A_3, Point A_4)
	{
		DicomImageInfo dicomImageInfo = this.GetImageInfo();
		if (dicomImageInfo.dque.adbt() == PhotometricKind.RGB)
		{
			targetLoader.Process(A_1, A_2, A_3, A_4);
			return;
		}
		// Bytes per sample rounds BitsAllocated up to whole bytes, so 12 bits gives 2.
		byte[] data = ToGrayBytes(A_2, (dicomImageInfo.BitsAllocated + 7) / 8);
		Process(A_1, data, A_3, A_4);
	}

	protected override void ReadPixels(DicomImage A_1, Rectangle A_2, int A_3, IPartialArgb32PixelLoader A_4)
	{
		this.ValidateRegion(A_2, A_3);
		this.imageStream.Position = (long)this.GetImageInfo().Offset;

		// Kinds other than 0 to 3 read nothing and return without error.
		switch (this.photometricKind)
		{
			case 0:
			case 1:
			case 2:
				ReadRegion(A_1, A_2, A_3, A_4);
				break;
			case 3:
				throw new NotSupportedException(StringTable.GetString(1523033421));
		}
	}

	private void ReadRegion(DicomImage A_1, Rectangle A_2, int A_3, IPartialArgb32PixelLoader A_4)
	{
		object[] args = new object[] { this, A_1, A_2, A_3, A_4 };
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", args);
	}

	private byte[] ToGrayBytes(int[] A_1, int A_2)
	{
		byte[] array = new byte[A_1.Length * A_2];
		// Signed images shift each sample down by 32768.
		int num = this.GetImageInfo().SignedImage ? -32768 : 0;
		for (int i = 0; i < A_1.Length; i++)
		{
			// The gray level 0 to 255 moves into the high byte, so 255 becomes 65280, or 32512 for
			// a signed image. Each sample is written low byte first.
			int num3 = (GrayLevel(A_1[i]) << 8) + num;
			array[i * 2] = (byte)num3;
			array[i * 2 + 1] = (byte)(num3 >> 8);
		}
		return array;
	}

	private static int GrayLevel(int A_1)
	{
		int num = (A_1 >> 16) & 0xFF;
		int num2 = (A_1 >> 8) & 0xFF;
		int num3 = A_1 & 0xFF;
		// This is the plain mean of the three colour bytes, truncated, so (30, 60, 90) gives 60.
		return (num + num3 + num2) / 3;
	}
}
