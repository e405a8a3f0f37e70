/*
 * Moves blocks of int pixels between a caller array and the channel held in dla. WriteBlock copies
 * from the array into the channel. ComposeBlock copies from the channel into the array and then
 * passes the block on to a copy step. Both methods use one contiguous copy when the block starts
 * at column 0 and spans dla.n(). They copy row by row when GetChannel().d() is non-null, and
 * otherwise hand the work to inherited helpers.
 */
using System;
using System.Collections;

internal sealed class ScanlineTransform : ChannelTransform<int>
{
	public ScanlineTransform(bool flag, IntChannel channel)
		: base(flag, channel)
	{
	}

	private IntChannel GetChannel()
	{
		return (IntChannel)dla;
	}

	public override void WriteBlock(IntRect region, int[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		// The region is first adjusted against dla.n() and dla.B(). The length check then runs on
		// the adjusted size, so data must hold at least width times height values.
		region = ImageBase.d(region, dla.n(), dla.B());
		if (data.Length < region.GetWidth() * region.GetHeight())
		{
			throw new BaseDetailException($"The specified array length {region.GetWidth() * region.GetHeight()} is less, than {data.Length}");
		}
		int left = region.Left();
		int right = region.Right();
		int top = region.Top();
		int width = region.GetWidth();
		int height = region.GetHeight();
		if (left == 0 && right == dla.n())
		{
			// Whole rows lie back to back, so a single copy of width*height values starting at
			// top*width covers the block. The long arithmetic keeps large products from
			// overflowing int.
			long count = (long)width * height;
			long offset = (long)top * width;
			if (GetChannel().d() != null)
			{
				if (GetChannel().d().n() != null)
				{
					// When GetChannel().d().n() is non-null, Array.Copy writes directly into it;
					// otherwise ArrayCopier does the copy.
					Array.Copy(data, 0L, (Array)GetChannel().d().n(), offset, count);
					return;
				}
				ArrayCopier.B<int>(data, 0L, GetChannel().d(), offset, count);
				return;
			}
			int byteCount = width * height * dlb;
			this.O(data, byteCount, top, width);
			return;
		}
		if (GetChannel().d() != null)
		{
			// Channel rows start dla.n() values apart, while rows in data are packed width apart.
			// With top 2, left 3, dla.n() 10 and width 4, rows start at 23, 33 and 43 in the
			// channel and at 0, 4 and 8 in data.
			long rowOffset = (long)top * dla.n() + left;
			for (int i = 0; i < height; i++)
			{
				ArrayCopier.B<int>(data, (long)i * width, GetChannel().d(), rowOffset, width);
				rowOffset += dla.n();
			}
			return;
		}
		this.u(data, left, top, width, height);
	}

	protected override CopyResult ComposeBlock(CopyStepBase step, IntRect region, IEnumerable data)
	{
		CopyResult result = null;
		int left = region.Left();
		int top = region.Top();
		int height = region.GetHeight();
		int width = region.GetWidth();
		if (left == 0 && width == dla.n())
		{
			if (GetChannel().d() != null)
			{
				long count = (long)width * height;
				long offset = (long)top * width;
				ArrayCopier.B<int>(GetChannel().d(), offset, data as int[], 0L, count);
			}
			else
			{
				int byteCount = width * height * dlb;
				this.g(data as int[], byteCount, top, width, ref result);
			}
		}
		else if (GetChannel().d() != null)
		{
			long rowOffset = (long)top * dla.n() + left;
			for (int i = 0; i < height; i++)
			{
				ArrayCopier.B<int>(GetChannel().d(), rowOffset, data as int[], (long)i * width, width);
				rowOffset += dla.n();
			}
		}
		else
		{
			this.e(data as int[], left, top, width, height, ref result);
		}
		// If an inherited helper filled result through its ref argument, that result is returned
		// at once and the step is never called.
		if (result != null)
		{
			return result;
		}
		// Steps that implement IArrayFilter get int data through IntToLongConverter and long data
		// directly. Other steps get the opposite pairing, after the B call when dla.c is set.
		// Every step receives the block's top-left and bottom-right corners as its start and end
		// points.
		IArrayFilter filter = step as IArrayFilter;
		if (filter != null)
		{
			if (data is int[])
			{
				new IntToLongConverter(step).vEiFd(region, (int[])data, new PackedPoint(left, top), new PackedPoint(left + width, top + height));
			}
			else
			{
				filter.bQiFd(region, (long[])data, new PackedPoint(left, top), new PackedPoint(left + width, top + height));
			}
		}
		else
		{
			if (dla.c != null)
			{
				B(data as int[], dla.c);
			}
			if (data is long[])
			{
				new IntToLongConverter(step).bQiFd(region, (long[])data, new PackedPoint(left, top), new PackedPoint(left + width, top + height));
			}
			else
			{
				step.vEiFd(region, (int[])data, new PackedPoint(left, top), new PackedPoint(left + width, top + height));
			}
		}
		return result;
	}
}
