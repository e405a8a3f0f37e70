/*
 * Turns quantized coefficient blocks from a source stage back into sample values, per tile and
 * component. Each coefficient keeps its sign in bit 31 and its magnitude in the bits just below.
 * Reversible components are only shifted down; the others are multiplied by a step size taken from
 * the spec tables. Integer blocks (element kind 3) are rewritten in place. Kind 4 reads an integer
 * grid from the source and writes floats into the caller's block, reusing the block's buffer when
 * it is large enough.
 */
using System;

internal sealed class ScaledBlockTransform : DequantizerBase
{
	private QuantTypeSpec quantTypes;
	private StepSizeSpec stepSizes;
	private GuardBitsSpec guardBits;
	private IntGrid intBlock;
	private int dataType;

	public ScaledBlockTransform(IEdgeProcessor source, int[] rangeBits, HistogramSet specs) : base(source, rangeBits, specs)
	{
		// One range-bit entry per component is required, because rangeBits[component] feeds the
		// step size.
		if (rangeBits.Length != ((IIntegerRegister)source).GetComponentCount())
		{
			throw new ArgumentException("Incorrect size of dimensions array");
		}
		stepSizes = specs.maxValues;
		quantTypes = specs.quantTypes;
		guardBits = specs.guardBits;
	}

	public override int GetMinimumLevel(int component)
	{
		return 0;
	}

	public override DataVector ProcessBlock(int component, int row, int column, EdgeSide subband, DataVector block)
	{
		return ProcessBlockCore(component, row, column, subband, block);
	}

	public override DataVector ProcessBlockCore(int component, int row, int column, EdgeSide subband, DataVector block)
	{
		bool reversible = quantTypes.IsReversible(currentTile, component);
		bool derived = quantTypes.IsDerived(currentTile, component);
		DequantizerParams parameters = (DequantizerParams)stepSizes.GetTileCompValue(currentTile, component);
		_ = (int)guardBits.GetTileCompValue(currentTile, component);
		dataType = block.ElementKind();
		// Reversible data must be integer kind 3, because the reversible path writes only intData.
		if (reversible && dataType != 3)
		{
			throw new ArgumentException(StringTable.GetString(1247528484));
		}

		int[] intData = null;
		float[] floatData = null;
		int[] sourceData = null;
		switch (dataType)
		{
			case 3:
				block = source.Process(component, row, column, subband, block);
				intData = (int[])block.CellData();
				break;
			case 4:
				// intBlock lives in a field and is passed back to Refine on every kind-4 call.
				intBlock = (IntGrid)source.Refine(component, row, column, subband, intBlock);
				sourceData = intBlock.CellArray();
				if (block == null)
				{
					block = new RawSeries();
				}
				block.X = intBlock.X;
				block.Y = intBlock.Y;
				block.Width = intBlock.Width;
				block.Height = intBlock.Height;
				// The output block is packed, with offset 0 and scan width equal to its width,
				// whatever the grid's layout.
				block.Offset = 0;
				block.ScanWidth = block.Width;
				block.Progressive = intBlock.Progressive;
				floatData = (float[])block.CellData();
				if (floatData == null || floatData.Length < block.Width * block.Height)
				{
					floatData = new float[block.Width * block.Height];
					block.ElementKind(floatData);
				}
				break;
		}

		int magnitudeBits = subband.MagnitudeBits;
		if (reversible)
		{
			int shift = 31 - magnitudeBits;
			for (int i = intData.Length - 1; i >= 0; i--)
			{
				int value = intData[i];
				// Sign-magnitude decode: with 10 magnitude bits the shift is 21, so bit 31 set
				// plus 5 << 21 yields -5.
				intData[i] = value >= 0 ? value >> shift : -((value & int.MaxValue) >> shift);
			}
		}
		else
		{
			float step;
			if (derived)
			{
				int resolutionLevel = ((IGrid)source).GetCell(GetTileIndex(), component).ResolutionLevel;
				// + binds tighter than <<, so the base step is scaled by 2 to the power rangeBits
				// + gain exponent + resolution level - subband level.
				step = parameters.StepSizes[0][0] * (1L << rangeBits[component] + subband.GainExponent + resolutionLevel - subband.Level);
			}
			else
			{
				// Without derivation, each resolution level and band has its own step.
				step = parameters.StepSizes[subband.ResolutionLevel][subband.BandIndex] * (1L << rangeBits[component] + subband.GainExponent);
			}
			int shift = 31 - magnitudeBits;
			// Dividing by 2^shift lets the raw, unshifted magnitude be multiplied directly, so the
			// low bits below the shift still count instead of being dropped.
			step /= 1 << shift;

			switch (dataType)
			{
				case 3:
					for (int i = intData.Length - 1; i >= 0; i--)
					{
						int value = intData[i];
						// The product is truncated toward zero by the int cast.
						intData[i] = (int)((value >= 0 ? value : -(value & int.MaxValue)) * step);
					}
					break;
				case 4:
					int width = block.Width;
					int height = block.Height;
					int k = width * height - 1;
					// Both indexes start at the last sample and walk backward, and j skips the
					// grid's padding between rows. For width 3, height 2, scan width 5 and offset
					// 0, k 5..3 read j 7..5, then j drops to 2 and k 2..0 read j 2..0.
					int j = intBlock.Offset + (height - 1) * intBlock.ScanWidth + width - 1;
					for (int lineStart = width * (height - 1); k >= 0; lineStart -= width)
					{
						for (; k >= lineStart; k--, j--)
						{
							int value = sourceData[j];
							floatData[k] = (value >= 0 ? value : -(value & int.MaxValue)) * step;
						}
						j -= intBlock.ScanWidth - width;
					}
					break;
			}
		}
		return block;
	}
}
