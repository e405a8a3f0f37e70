/*
 * Loads a rectangle of a TIFF image and hands its pixels to a partial pixel loader, as int ARGB
 * values or, when the loader supports it, as 64-bit long values. The constructor splits the strip
 * offsets into one array per plane, derives row byte sizes, reads the load options for the
 * background color, and may build a region reader. SetRegion reads the region through a YCbCr or a
 * general path. On the 32-bit path it may pass the pixels through that region reader, optionally
 * post-processes them through the image, then calls Process or Process64.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Concurrent;
using System.Linq;

internal sealed partial class TiffPartialLoader : TiffRasterizer
{
	/// <summary>
	/// The rectangle's left and right edges are stored in bottom and top. The 64-bit mode is fixed
	/// here from whether CanLoadAsArgb64 accepts this loader and image.
	/// </summary>
	public TiffPartialLoader(TiffTileLoader2 tiffImage, TiffStreamReader reader, IPartialArgb32PixelLoader loader, Rectangle rectangle, BlockKind tiffOptions) : base(tiffImage.asny(), tiffOptions)
	{
		bottom = rectangle.Left;
		top = rectangle.Right;
		mloader = loader;
		mreader = reader;
		mtiffImage = tiffImage;
		SetIs16Bit(TiffRasterizer.CanLoadAsArgb64(mloader, tiffImage));
		uint[] array3;
		array3 = tiffImage.asny().aodj(TiffTags.StripOffsets);
		mplanarConfigLength = GetTiffData().yxw;
		// Strips per plane, for example 12 offsets with yxw of 3 gives 4.
		int num2 = array3.Length / mplanarConfigLength;
		int[][] array = LoadSource.zhr(GetTiffData());
		malphaBuffer = tiffImage.zhr(GetTiffData(), array, rectangle, Is16Bit());
		mbitsPerSample = GetTiffData().yxv;
		// Row bits are rounded up to whole bytes and then divided among planes. For example, 24
		// bits per sample and width 10 give (240+7)/8 = 30 bytes, or 10 per plane when there are 3
		// planes. mdataRangeBottom uses (240-1)/8 = 29, which is 9 per plane.
		mbufferStride = (mbitsPerSample * tiffImage.asnx() + 7) / 8 / mplanarConfigLength;
		mdataRecoveryParams = tiffImage.GetLoadOptions();
		mdataRangeBottom = (mbitsPerSample * tiffImage.asnx() - 1) / 8 / mplanarConfigLength;
		bool flag;
		// The background color replaces the white default only when options exist and recovery
		// mode is not NoRecovery.
		if (mdataRecoveryParams != null)
		{
			flag = mdataRecoveryParams.DataRecoveryMode != DataRecoveryMode.NoRecovery;
			if (flag)
			{
				mDefaultArgb = mdataRecoveryParams.DataBackgroundColor.ToArgb();
			}
		}
		malphaIntBuffer = new StripIndex(tiffImage.zhs(), array3.Length / mplanarConfigLength, tiffImage.zhv());
		// An offset count that does not divide evenly among the planes is rejected before the
		// per-plane arrays are built.
		flag = array3.Length % mplanarConfigLength != 0;
		if (flag)
		{
			throw new TiffImageException(string.Format(StringTable.DecodeString(2109497078), array3.Length, this.GetTiffData().yxw));
		}
		marrayBuffers = new uint[mplanarConfigLength][];
		uint[] array4 = tiffImage.asny().aodj(TiffTags.StripOffsets);
		// Plane i receives the contiguous slice from i*num2 to (i+1)*num2 - 1. With 4 strips per
		// plane, plane 1 gets offsets 4 to 7.
		for (int i = 0; i < mplanarConfigLength; i++)
		{
			uint[] array2;
			array2 = new uint[num2];
			Array.Copy(array4, i * num2, array2, 0, num2);
			marrayBuffers[i] = array2;
		}
		// The region reader exists only when options are null or UseIccProfileConversion is true.
		// Otherwise it stays null, which SetRegion and ReleaseManagedResources both check.
		bool flag2 = mdataRecoveryParams != null && !mdataRecoveryParams.UseIccProfileConversion;
		if (!flag2)
		{
			mmemMapManager = this.CreateLoader(GetTiffData(), rectangle, mdataRecoveryParams);
		}
	}

	private bool Is16Bit()
	{
		return mIs16Bit;
	}

	private void SetIs16Bit(bool value)
	{
		mIs16Bit = value;
	}

	public override void SetRegion(Rectangle rect)
	{
		object chunk = null;
		int y = rect.Top;
		// The YCbCr path is used only for YCbCr photometrics whose compression is neither Jpeg nor
		// Ojpeg.
		bool flag = GetTiffData().yxr == TiffPhotometrics.Ycbcr && mtiffImage.asnz() != TiffCompressions.Jpeg && mtiffImage.asnz() != TiffCompressions.Ojpeg;
		if (flag)
		{
			chunk = ReadYCbCrRegion(rect);
		}
		else
		{
			chunk = ReadRegion(rect);
		}
		bool flag2 = Is16Bit();
		if (flag2)
		{
			// In 64-bit mode the chunk must be a long[] and the loader must implement
			// IPartialArgb64PixelLoader, or the casts throw. The region reader is never applied on
			// this path.
			long[] chunk2 = (long[])chunk;
			bool flag4 = mtiffImage.asnw();
			if (flag4)
			{
				mtiffImage.zhw(chunk2, 0, chunk2.Length);
			}
			mlastProcessedRow = y;
			IPartialArgb64PixelLoader ploader = (IPartialArgb64PixelLoader)mloader;
			ploader.Process64(rect, chunk2, rect.Location, new Point(rect.Right, rect.Bottom));
		}
		else
		{
			int[] array = (int[])chunk;
			bool flag5 = this.mdataRecoveryParams == null || this.mdataRecoveryParams.UseIccProfileConversion;
			if (flag5)
			{
				// ReadInt32Region runs only when TryAdvance succeeds. Otherwise the array goes to
				// the loader unchanged.
				bool flag6 = mmemMapManager != null && mmemMapManager.TryAdvance();
				if (flag6)
				{
					mmemMapManager.ReadInt32Region(array, rect);
				}
			}
			bool flag7 = mtiffImage.asnw();
			if (flag7)
			{
				mtiffImage.zhw(array, 0, array.Length);
			}
			mlastProcessedRow = y;
			mloader.Process(rect, array, rect.Location, new Point(rect.Right, rect.Bottom));
		}
	}

	public override ulong GetRequiredBytes()
	{
		// Bytes per pixel: 8 in 64-bit mode, 4 otherwise.
		bool flag = Is16Bit();
		return (ulong)(flag ? 8 : 4);
	}

	protected override void ReleaseManagedResources()
	{
		bool flag = mmemMapManager != null;
		if (flag)
		{
			mmemMapManager.Dispose();
		}
		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Writes the background color from counter up to min(max, width), advancing counter. For
	/// example, max 10, width 8 and counter 5 fill indexes 5 to 7 and leave counter at 8. A counter
	/// already at the limit writes nothing, and arrays that are neither int[] nor long[] are left
	/// untouched.
	/// </summary>
	private void FillWithDefault(object array, int max, int width, ref int counter)
	{
		int s = Math.Min(max - counter, width - counter);
		int[] int3 = array as int[];
		bool flag = int3 != null;
		if (flag)
		{
			int key = mDefaultArgb;
			for (int j = 0; j < s; j++)
			{
				int3[counter++] = key;
			}
		}
		else
		{
			long[] Int = array as long[];
			bool flag2 = Int != null;
			if (flag2)
			{
				long key2 = ColorConversionHelper.ExpandArgb(mDefaultArgb);
				for (int i = 0; i < s; i++)
				{
					Int[counter++] = key2;
				}
			}
		}
	}

	/// <summary>
	/// A zero Source marks an entry as unset.
	/// </summary>
	private static bool IsSourceUnset(RecoveryEntry entry)
	{
		return entry.Source == 0;
	}

	private static bool IsSourceSet(RecoveryEntry entry)
	{
		return entry.Source != 0;
	}

	private static bool IsRowSourceUnset(RecoveryEntry entry)
	{
		return entry.Source == 0;
	}

	private static bool IsRowSourceSet(RecoveryEntry entry)
	{
		return entry.Source != 0;
	}

	private readonly int mDefaultArgb = ColorConversionHelper.WhiteArgb();

	private readonly TiffStreamReader mreader;

	/// <summary>
	/// The per-plane strip offset arrays built in the constructor.
	/// </summary>
	private readonly uint[][] marrayBuffers;

	private readonly IPartialArgb32PixelLoader mloader;

	private readonly StripIndex malphaIntBuffer;

	private readonly IPositionCounter malphaBuffer;

	private readonly IRegionReader mmemMapManager;

	private readonly LoadOptions mdataRecoveryParams;

	private readonly int mbitsPerSample;

	private readonly int mbufferStride;

	private readonly int mdataRangeBottom;

	private readonly int bottom;

	private readonly int top;

	private readonly TiffTileLoader2 mtiffImage;

	private readonly int mplanarConfigLength;

	/// <summary>
	/// The top row of the region most recently passed to the loader.
	/// </summary>
	private int mlastProcessedRow;

	private int mrowCursor;

	private bool mIs16Bit;
}
