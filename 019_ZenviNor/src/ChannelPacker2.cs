/*
 * Packs a set of point-cloud attributes into one integer grid and hands it to a median partitioner
 * for encoding. PrepareEntry runs first: it counts components across the selected attributes,
 * quantizes float attributes and records per-component minima of signed integer ones. WriteEntry
 * then writes a compression level byte, fills the grid with raw unsigned values, signed values
 * shifted by their minimum and quantized floats, and encodes it with the largest bit width seen.
 * ValidateEntry writes the quantizer parameters and signed minima that the shifting and
 * quantization depended on.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ChannelPacker2 : IndexedSelectionBase
{
	/// <summary>
	/// Sum of Index() over every selected attribute, used as the width of each point row built in
	/// WriteEntry.
	/// </summary>
	private int componentCount;

	/// <summary>
	/// One quantizer per FLOAT32 attribute, in attribute order; ValidateEntry writes them out.
	/// </summary>
	private System.Collections.Generic.List<VertexQuantizer> quantizers = new System.Collections.Generic.List<VertexQuantizer>();

	/// <summary>
	/// Per-component minima of the signed integer attributes, pushed in attribute order and then
	/// component order; WriteEntry subtracts them and ValidateEntry writes them.
	/// </summary>
	private IntStack minSignedValues = new IntStack();

	/// <summary>
	/// Quantized copies of the FLOAT32 attributes, parallel to quantizers; WriteEntry consumes them
	/// in the same order.
	/// </summary>
	private System.Collections.Generic.List<DataAccessor> quantizedAttributes = new System.Collections.Generic.List<DataAccessor>();

	public ChannelPacker2(int attributeId) : base(attributeId)
	{
	}

	public override byte GetElementSize()
	{
		return 2;
	}

	/// <summary>
	/// Must run before WriteEntry and ValidateEntry, because it fills componentCount and the three
	/// lists they read. A float attribute given fewer than one quantization bit makes it return
	/// false.
	/// </summary>
	protected override bool PrepareEntry()
	{
		int pointCount = GetContext().GetPointCloud().GetPointCount();
		int totalComponents = 0;

		for (int i = 0; i < GetCount(); i++)
		{
			DataAccessor attribute = GetContext().GetPointCloud().GetAttribute(GetIndex(i));
			totalComponents += attribute.Index();
		}

		componentCount = totalComponents;

		for (int i = 0; i < GetCount(); i++)
		{
			DataAccessor attribute = GetContext().GetPointCloud().GetAttribute(GetIndex(i));

			if (attribute.Owner() == ArrayElementType.FLOAT32)
			{
				VertexQuantizer quantizer = new VertexQuantizer();
				int quantizationBits = GetContext().GetOptions().GetQuantizationBits(attribute);

				if (quantizationBits < 1)
				{
					return false;
				}

				quantizer.ComputeRange(attribute, quantizationBits);
				quantizers.Add(quantizer);
				quantizedAttributes.Add(quantizer.Encode(attribute, pointCount));
			}
			else if (attribute.Owner() == ArrayElementType.Int32 || attribute.Owner() == ArrayElementType.Int16 || attribute.Owner() == ArrayElementType.Int8)
			{
				// Every minimum starts at int.MaxValue, so the first value read always replaces
				// it.
				int[] minValues = new int[attribute.Index()];

				for (int c = 0; c < minValues.Length; c++)
				{
					minValues[c] = int.MaxValue;
				}

				int[] values = new int[attribute.Index()];

				for (int v = 0; v < attribute.GetCount(); v++)
				{
					attribute.ReadInt32(v, out values[0]);

					for (int c = 0; c < attribute.Index(); c++)
					{
						if (minValues[c] > values[c])
						{
							minValues[c] = values[c];
						}
					}
				}

				for (int c = 0; c < attribute.Index(); c++)
				{
					minSignedValues.Push(minValues[c]);
				}
			}
		}

		return true;
	}

	protected override bool WriteEntry(BitWriter9 writer)
	{
		// The level is 10 minus the speed, capped at 6, then lowered to 5 when more than 15
		// components are packed. Speed 0 with 20 components gives min(10, 6) = 6 and then 5; speed
		// 7 gives 3.
		byte compressionLevel = (byte)System.Math.Min(10 - GetContext().GetOptions().GetSpeed(), 6);

		if (compressionLevel == 6)
		{
			if (componentCount > 15)
			{
				compressionLevel = 5;
			}
		}

		writer.Write(compressionLevel);
		int pointCount = GetContext().GetPointCloud().GetPointCount();
		// One row per point and one column per component, filled attribute by attribute at
		// increasing column offsets.
		int[][] points = new int[pointCount][];

		for (int p = 0; p < pointCount; p++)
		{
			points[p] = new int[componentCount];
		}

		// These cursors track the column offset, the position in quantizedAttributes and the
		// position in minSignedValues. They advance in the same attribute order PrepareEntry used,
		// which keeps each list entry paired with its attribute.
		int processedComponents = 0;
		int processedQuantized = 0;
		int processedSigned = 0;

		for (int i = 0; i < GetCount(); i++)
		{
			DataAccessor attribute = GetContext().GetPointCloud().GetAttribute(GetIndex(i));
			DataAccessor source = null;

			// Integer attributes are packed as they are, float ones are swapped for their
			// quantized copy, and any other element type fails the entry.
			if (attribute.Owner() == ArrayElementType.UINT32 || attribute.Owner() == ArrayElementType.UINT16 || attribute.Owner() == ArrayElementType.UINT8 || attribute.Owner() == ArrayElementType.Int32 || attribute.Owner() == ArrayElementType.Int16 || attribute.Owner() == ArrayElementType.Int8)
			{
				source = attribute;
			}
			else if (attribute.Owner() == ArrayElementType.FLOAT32)
			{
				source = quantizedAttributes[processedQuantized];
				processedQuantized++;
			}
			else
			{
				return false;
			}

			if (source == null)
			{
				return false;
			}

			// Unsigned 32-bit sources are copied straight from their byte buffer, four bytes per
			// component, starting at the mapped entry's offset.
			if (source.Owner() == ArrayElementType.UINT32)
			{
				for (int p = 0; p < pointCount; p++)
				{
					int valueIndex = source.MapIndex(p);
					int offset = source.ElementOffset(valueIndex);
					CopyValues(points, source.Index(), processedComponents, p, source.GetBuffer().GetBytes(), offset);
				}
			}
			else if (source.Owner() == ArrayElementType.Int32 || source.Owner() == ArrayElementType.Int16 || source.Owner() == ArrayElementType.Int8)
			{
				int[] signedValues = new int[source.Index()];
				int[] shiftedValues = new int[source.Index()];

				for (int p = 0; p < pointCount; p++)
				{
					int valueIndex = source.MapIndex(p);
					source.ReadInt32(valueIndex, out signedValues[0]);

					for (int c = 0; c < source.Index(); c++)
					{
						// Subtracting the stored minimum makes every value non-negative: a
						// component holding -3 and 5 with minimum -3 becomes 0 and 8.
						shiftedValues[c] = signedValues[c] - minSignedValues[processedSigned + c];
					}

					CopyValues(points, processedComponents, p, shiftedValues);
				}

				processedSigned += source.Index();
			}
			else
			{
				// The remaining types, including the narrower unsigned ones and the quantized
				// copies, are read through ReadInt32 with no shift.
				int[] values = new int[source.Index()];

				for (int p = 0; p < pointCount; p++)
				{
					int valueIndex = source.MapIndex(p);
					source.ReadInt32(valueIndex, out values[0]);
					CopyValues(points, processedComponents, p, values);
				}
			}

			processedComponents += source.Index();
		}

		// This is the bit width of the largest positive value, so zeros and negatives add nothing
		// and an all-zero grid leaves 0. For 8, Log2Floor gives 3, so 8 needs 4 bits.
		int maxBits = 0;

		for (int p = 0; p < pointCount; p++)
		{
			for (int c = 0; c < componentCount; c++)
			{
				if (points[p][c] > 0)
				{
					int bits = NumericHelpers.Log2Floor((uint)points[p][c]) + 1;

					if (bits > maxBits)
					{
						maxBits = bits;
					}
				}
			}
		}

		// The partitioner takes the level and column count and encodes every row with maxBits; if
		// it fails, the entry fails.
		MedianPartitioner partitioner = new MedianPartitioner(compressionLevel, componentCount);

		if (!partitioner.Write(points, maxBits, writer))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Writes the quantizer parameters in attribute order and then every signed minimum as a
	/// varint; both lists come from PrepareEntry.
	/// </summary>
	protected override bool ValidateEntry(BitWriter9 writer)
	{
		for (int i = 0; i < quantizers.Count; i++)
		{
			quantizers[i].WriteData(writer);
		}

		for (int i = 0; i < minSignedValues.GetCount(); i++)
		{
			ResidualCoder.WriteVarint(minSignedValues[i], writer);
		}

		return true;
	}

	private void CopyValues(int[][] points, int componentOffset, int pointIndex, int[] values)
	{
		int[] point = points[pointIndex];

		for (int i = 0; i < values.Length; i++)
		{
			point[componentOffset + i] = values[i];
		}
	}

	/// <summary>
	/// Reads a count of unsigned 32-bit values, given by components, at a four-byte stride from
	/// offset and stores them as int in the row, starting at componentOffset.
	/// </summary>
	private void CopyValues(int[][] points, int components, int componentOffset, int pointIndex, byte[] data, int offset)
	{
		int[] point = points[pointIndex];

		for (int i = 0; i < components; i++)
		{
			point[componentOffset + i] = (int)ByteConverter2.ToUInt32(data, offset);
			offset += 4;
		}
	}
}
