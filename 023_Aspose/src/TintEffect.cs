/// <summary>
/// Blends three 16-bit channels of each 64-bit pixel toward stored channel values, using the top 16
/// bits as weight. A weight of 65535 leaves the pixel untouched, and 0 replaces the three channels
/// outright. A weight between mixes linearly: weight 32768 with a channel of 0 and a stored value
/// of 65535 gives 65535*32767/65535 = 32767. Changed pixels get 65535 in the top field. The pixels
/// then go to d()'s result when it is a BitCursor, and otherwise to RowWriter.WriteRows.
/// </summary>
internal sealed class TintEffect : EffectBase, BitCursor, IRegionMapper
{
	public TintEffect(int id, IRegionMapper next)
		: base(id, next) {
	}

	public void ApplyTint(ImageRegion region, long[] pixels, Extent sourceExtent, Extent targetExtent)
	{
		// When hcw or v is zero, the pixels are passed on unchanged.
		if (hcw != 0 && this.v != 0)
		{
			for (int i = 0; i < pixels.Length; i++)
			{
				long num = pixels[i];
				long num2 = (num >> 48) & 65535;
				if (num2 != 65535)
				{
					long num3 = (num >> 32) & 65535;
					long num4 = (num >> 16) & 65535;
					long num5 = num & 65535;
					if (num2 == 0)
					{
						num3 = this.n;
						num4 = this.t;
						num5 = this.c;
					}
					else
					{
						num3 = num3 * num2 / 65535 + this.n * (65535 - num2) / 65535;
						num4 = num4 * num2 / 65535 + this.t * (65535 - num2) / 65535;
						num5 = num5 * num2 / 65535 + this.c * (65535 - num2) / 65535;
					}

					pixels[i] = -281474976710656L | (num3 << 32) | (num4 << 16) | num5;
				}
			}
		}

		if (this.d() is BitCursor cursor)
		{
			cursor.ApplyTint(region, pixels, sourceExtent, targetExtent);
			return;
		}

		RowWriter.WriteRows(this, region, pixels, sourceExtent, targetExtent);
	}
}
