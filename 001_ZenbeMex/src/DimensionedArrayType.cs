/*
 * Represents an array type with a rank and per-dimension sizes, offsets and strides. It is built
 * through Create, hands offset arithmetic to ArrayOffsetHelper, and renders a multi-line
 * description for diagnostics.
 */
using System;
using System.Text;

/// <exclude/>
internal sealed class DimensionedArrayType : ComponentTransformBase
{
	protected internal DimensionedArrayType(IExtendedCounterSet counters, DecodeContext context) : base(counters, context) { }

	public static IExtendedCounterSet Create(IExtendedCounterSet counters, DecodeContext context)
	{
		return new DimensionedArrayType(counters, context);
	}

	#region Calculations

	public override PixelFormatBase OffsetFirst(PixelFormatBase format, int offset)
	{
		return ArrayOffsetHelper.OffsetFirst(format, offset);
	}

	public override PixelFormatBase OffsetSecond(PixelFormatBase format, int offset)
	{
		return ArrayOffsetHelper.OffsetSecond(format, offset);
	}

	#endregion Calculations

	#region ToString

	/// <summary>
	/// Three lists are filled in one pass over the dimensions, with a separator only between
	/// entries. A rank of 2 therefore gives two values and one separator in each list, each closed
	/// by ')'.
	/// </summary>
	public override string ToString()
	{
		StringBuilder header = new StringBuilder(StringTable2.Lookup(-2076491234)).Append(Convert.ToString(Rank));
		StringBuilder strides = new StringBuilder(StringTable2.Lookup(-2076491249));
		StringBuilder sizes = new StringBuilder(StringTable2.Lookup(-2076491209));
		StringBuilder offsets = new StringBuilder(StringTable2.Lookup(-2076491173));
		for (int i = 0; i < Rank; i++)
		{
			if (i != 0)
			{
				string separator = StringTable2.Lookup(-2076844183);
				sizes.Append(separator);
				offsets.Append(separator);
				strides.Append(separator);
			}
			sizes.Append(Convert.ToString(Sizes[i]));
			offsets.Append(Convert.ToString(Offsets[i]));
			strides.Append(Convert.ToString(Strides[i]));
		}
		sizes.Append(')');
		offsets.Append(')');
		strides.Append(')');

		// The lists are emitted as sizes, offsets, then strides, each on its own line after a
		// shared prefix, and the whole text is closed by ']'.
		StringBuilder result = new StringBuilder(StringTable2.Lookup(-2076491191));
		result.Append(header);
		result.Append(NewLine).Append(StringTable2.Lookup(-2076937265)).Append(sizes);
		result.Append(NewLine).Append(StringTable2.Lookup(-2076937265)).Append(offsets);
		result.Append(NewLine).Append(StringTable2.Lookup(-2076937265)).Append(strides);
		return result.Append(']').ToString();
	}

	#endregion ToString
}
