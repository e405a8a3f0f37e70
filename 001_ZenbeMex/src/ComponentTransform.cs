/*
 * Produces component samples for a decoder, optionally remapping them through a mask table. When
 * the DecodeContext supplies a table, each upstream sample plus an offset is looked up per
 * component and re-centred by subtracting 2^(bitDepth-1). Without a table, data goes straight to
 * the upstream Merge. The constructor takes the table from the context before Initialize checks
 * cixv and precomputes levelShifts, since the shifts depend on GetBitDepth, which reads that
 * table. All block-geometry queries go to BlockLayout with layoutIndex and ignore the component
 * argument.
 */
using System;
using System.Text;
using ZenbeMex.Drawing;

internal sealed class ComponentTransform : ComponentTransformBase {
	/// <summary>
	/// Per-component re-centring amount, 1 &lt;&lt; (depth - 1); depth 8 gives 128 and depth 12
	/// gives 2048.
	/// </summary>
	internal int[] levelShifts;

	/// <summary>
	/// The only BlockLayout selector used, so every component reports the same geometry.
	/// </summary>
	internal int layoutIndex;

	private IMaskTable maskTable;

	/// <summary>
	/// The count comes from the mask table when one is present, otherwise from the upstream
	/// source's Skew.
	/// </summary>
	public override int ComponentCount() {
		if (maskTable != null) {
			return maskTable.etsu();
		}
		return ((ICounterSet)cixw).Skew();
	}

	protected internal ComponentTransform(IExtendedCounterSet source, DecodeContext context)
		: base(source, context) {
		maskTable = context.drfc();
		Initialize();
	}

	public static IExtendedCounterSet Wrap(IExtendedCounterSet source, DecodeContext context) {
		return new ComponentTransform(source, context);
	}

	private void Initialize() {
		// Only cixv values 1 and 3 are accepted; anything else throws before levelShifts is
		// allocated.
		if (cixv != 1 && cixv != 3) {
			throw new ValidationException3(StringTable2.Lookup(-2076490401) + cixv.ToString() + StringTable2.Lookup(-2076490372));
		}
		int count = ComponentCount();
		levelShifts = new int[count];
		for (int i = 0; i < count; i++) {
			// Subtraction binds tighter than the shift, so this is 1 << (depth - 1); for depth 8
			// it is 1 << 7 = 128.
			levelShifts[i] = 1 << GetBitDepth(i) - 1;
		}
	}

	public override PixelFormatBase ApplyMask(PixelFormatBase data, int component) {
		if (maskTable == null) {
			return cixw.Merge(data, component);
		}
		// A table combined with cixv 3 is not remapped: a level-2 message is logged and the plain
		// Merge path is used.
		if (cixv != 1) {
			string message = StringTable2.Lookup(-2076490337) + Convert.ToString(cixv) + StringTable2.Lookup(-2076490291);
			Logger2.bkad().aogh(2, message);
			return cixw.Merge(data, component);
		}
		int end = -1;
		int target = -1;
		int source = -1;
		ComponentTransformBase.cixz(data);
		// Kind 3 is read through IntRaster and kind 4 through FloatBuffer, per the casts; any
		// other kind throws.
		switch (data.Kind()) {
		case 3: {
			ComponentTransformBase.cixz(cixh[0], data);
			// The cached buffer cixh[0] is refilled from the source, and its backing int array is
			// kept in cixl[0] for the copy loop.
			cixh[0] = (IntRaster)cixw.Accumulate(cixh[0], 0);
			cixl[0] = (int[])cixh[0].Payload();
			int[] pixels = ((IntRaster)data).GetPixels();
			for (int i = 0; i < data.Dpi; i++) {
				// Each of data.Dpi rows starts at Alignment + row * Offset and spans Stride
				// samples; Alignment 2, Offset 10 and row 3 start at 32.
				int sourceStart = cixh[0].Alignment + i * cixh[0].Offset;
				end = sourceStart + cixh[0].Stride;
				int targetStart = data.Alignment + i * data.Offset;
				target = targetStart;
				for (source = sourceStart; source < end; source++) {
					// Lookup index is the source sample plus cixp[0]; if the table maps index 10
					// to 200 at depth 8, the output is 200 - 128 = 72.
					pixels[target] = maskTable.etst(component, cixl[0][source] + cixp[0]) - levelShifts[component];
					target++;
				}
			}
			data.IsCompressed = cixh[0].IsCompressed;
			break;
		}
		case 4: {
			ComponentTransformBase.cixz(cixi[0], data);
			cixi[0] = (FloatBuffer)cixw.Accumulate(cixi[0], 0);
			cixm[0] = (float[])cixi[0].Payload();
			float[] values = ((FloatBuffer)data).epsh();
			for (int j = 0; j < data.Dpi; j++) {
				int sourceStart = cixi[0].Alignment + j * cixi[0].Offset;
				end = sourceStart + cixi[0].Stride;
				int targetStart = data.Alignment + j * data.Offset;
				target = targetStart;
				for (source = sourceStart; source < end; source++) {
					// The float sample is truncated toward zero by the int cast before it is used
					// as a table index.
					values[target] = maskTable.etst(component, (int)cixm[0][source] + cixp[0]) - levelShifts[component];
					target++;
				}
			}
			data.IsCompressed = cixi[0].IsCompressed;
			break;
		}
		default:
			throw new ArgumentException(StringTable2.Lookup(-2076490249));
		}
		// Afterwards the output is described as packed rows starting at index 0, with Offset equal
		// to Stride.
		data.Alignment = 0;
		data.Offset = data.Stride;
		return data;
	}

	public override string ToString() {
		// Lists the component count, layoutIndex and, for each component, its bit depth and etst
		// flag when a table exists, then closes with ']'.
		StringBuilder builder = new StringBuilder(StringTable2.Lookup(-2076490741));
		StringBuilder details = new StringBuilder(StringTable2.Lookup(-2076937265) + ComponentTransformBase.cixg);
		if (maskTable != null) {
			details.Append(StringTable2.Lookup(-2076491234)).Append(ComponentCount()).Append(StringTable2.Lookup(-2076490712))
				.Append(layoutIndex);
			for (int i = 0; i < ComponentCount(); i++) {
				details.Append(ComponentTransformBase.cixg).Append(StringTable2.Lookup(-2076490664)).Append(i)
					.Append(StringTable2.Lookup(-2076844183))
					.Append(maskTable.etsv(i))
					.Append(StringTable2.Lookup(-2076490679))
					.Append(maskTable.etst(i) ? StringTable2.Lookup(-2076490648) : StringTable2.Lookup(-2076490683));
			}
		}
		else {
			details.Append(StringTable2.Lookup(-2076490595));
		}
		// The details text goes through DecodeContext.drff together with the same prefix string
		// that began it.
		builder.Append(DecodeContext.drff(StringTable2.Lookup(-2076937265), details));
		return builder.Append(']').ToString();
	}

	public override PixelFormatBase Transform(PixelFormatBase data, int component) {
		return ApplyMask(data, component);
	}

	/// <summary>
	/// The table's depth wins over the upstream Scale, so levelShifts follows the table when one
	/// exists.
	/// </summary>
	public override int GetBitDepth(int component) {
		if (maskTable != null) {
			return maskTable.etsv(component);
		}
		return ((ICounterSet)cixw).Scale(component);
	}

	public override int GetBlockWidth(int component) {
		return BlockLayout.zka(layoutIndex);
	}

	public override int GetBlockHeight(int component) {
		return BlockLayout.zkb(layoutIndex);
	}

	public override int GetBlockWidthAt(int position, int component) {
		return BlockLayout.zka(position, layoutIndex);
	}

	public override int GetBlockHeightAt(int position, int component) {
		return BlockLayout.zkb(position, layoutIndex);
	}

	public override int GetRowCount(int component) {
		return BlockLayout.zkc(layoutIndex);
	}

	public override int GetColumnCount(int component) {
		return BlockLayout.zkd(layoutIndex);
	}

	public override int GetPixelOffset(int component) {
		return BlockLayout.zkf(layoutIndex);
	}

	public override int GetStride(int component) {
		return BlockLayout.zkg(layoutIndex);
	}
}
