/*
 * Serialises the model's bszv() polyline settings into one byte block in two passes that must run
 * in order. GetDataLength encodes the points of each disabled setting and measures every setting.
 * It stores the SegmentData array and the padded total in Values and sets a size flag in the
 * model. WriteValues then emits, per setting, a 10-byte header and either marker records or the
 * packed point stream. Each setting is padded to 4 bytes using the raw length saved in the first
 * pass.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Primitives;
using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Dwf.Whip.Writer.Objects
{
	internal sealed class ShapeDataWriter : TiffTagEntry
	{
		/// <summary>
		/// A null payload is replaced by an empty dictionary so GetDataLength can add to Values.
		/// </summary>
		public ShapeDataWriter(Dictionary<string, object> payload)
			: base(ResourceStrings2.GetString(-923530445))
		{
			Values = payload;
			if (Values == null)
			{
				Values = new Dictionary<string, object>();
			}
		}

		public override void WriteValues(ByteBufferWriter writer, FontModel model)
		{
			byte m11 = default(byte);
			byte m12 = default(byte);
			for (int i = 0; i < model.bszv().Length; i++)
			{
				PolylineSettings settings = model.bszv()[i];
				// A disabled setting with no segments measures 0 in GetDataLength, so skipping it
				// here keeps the written bytes equal to the measured total.
				if (!settings.GetEnabled() && settings.GetSegments().Count == 0)
				{
					continue;
				}
				// The header starts with -1 for marker mode, otherwise the segment count, followed
				// by four 16-bit settings: 10 bytes in all.
				writer.WriteInt16(settings.GetEnabled() ? ((short)(-1)) : ((short)settings.GetSegments().Count));
				writer.WriteInt16((short)settings.GetTolerance());
				writer.WriteInt16((short)settings.GetOffset());
				writer.WriteInt16((short)settings.GetSpacing());
				writer.WriteInt16((short)settings.GetWeight());
				List<ItemCollection3> segments = settings.GetSegments();
				List<HandlerSlot> markers = settings.GetMarkers();
				// The SegmentData array is fetched under this entry's name and the key
				// GetDataLength used in Values, so that pass must have run first.
				SegmentData[] segmentData = (SegmentData[])model.bszt()[ResourceStrings2.GetString(-923530445)][ResourceStrings2.GetString(-923526203)];
				if (settings.GetEnabled())
				{
					int j = 0;
					for (int count = markers.Count; j < count; j++)
					{
						HandlerSlot marker = markers[j];
						// Flags start at 6. Adding 32 marks a marker that is not last, 1 marks
						// wide offsets, 128 a full matrix, 8 a uniform scale and 64 separate x and
						// y scales. A non-last marker with dx 10, dy 5, m11 and m22 both 0 and no
						// shear gets 6+32+8=46, and 8 bytes are written.
						byte flags = 6;
						if (j < count - 1)
						{
							flags += 32;
						}
						ComponentBlock block = marker.GetHandler();
						m11 = block.GetComponent1();
						m12 = block.GetComponent2();
						byte m21 = block.GetComponent3();
						byte m22 = block.GetComponent4();
						byte dx = block.GetComponent5();
						byte dy = block.GetComponent6();
						if (dx < 0 || dx > 127 || dy < 0 || dy > 127)
						{
							flags += 1;
						}
						if (m12 != 0 || m21 != 0)
						{
							flags += 128;
						}
						else if (m11 != 1 || m22 != 1)
						{
							if (m11 == m22)
							{
								flags += 8;
							}
							else
							{
								flags += 64;
							}
						}
						writer.WriteUInt16(flags);
						writer.WriteUInt16((ushort)marker.GetIndex());
						if ((flags & 1) != 0)
						{
							writer.WriteInt16(dx);
							writer.WriteInt16(dy);
						}
						else
						{
							writer.WriteByte(dx);
							writer.WriteByte(dy);
						}
						if ((flags & 8) != 0)
						{
							// Matrix terms are written as 16-bit values scaled by 16384 and
							// rounded. The identity case writes none.
							writer.WriteInt16((short)Math.Round((decimal)m11 * new decimal(16384)));
						}
						else if ((flags & 0x40) != 0)
						{
							writer.WriteInt16((short)Math.Round((decimal)m11 * new decimal(16384)));
							writer.WriteInt16((short)Math.Round((decimal)m22 * new decimal(16384)));
						}
						else if ((flags & 0x80) != 0)
						{
							writer.WriteInt16((short)Math.Round((decimal)m11 * new decimal(16384)));
							writer.WriteInt16((short)Math.Round((decimal)m12 * new decimal(16384)));
							writer.WriteInt16((short)Math.Round((decimal)m21 * new decimal(16384)));
							writer.WriteInt16((short)Math.Round((decimal)m22 * new decimal(16384)));
						}
					}
				}
				else
				{
					// Each segment writes the index of its last point in the flattened list.
					// Segments of 3 and 2 points write 2 and 4, and a 0 then ends the list.
					int lastIndex = -1;
					foreach (ItemCollection3 segment in segments)
					{
						lastIndex += segment.ItemCount();
						writer.WriteUInt16((ushort)lastIndex);
					}
					writer.WriteUInt16(0);
					PointCode[] codes = segmentData[i].GetItems();
					int k = 0;
					for (int codeCount = codes.Length; k < codeCount; k++)
					{
						writer.WriteByte((byte)codes[k]);
					}
					double[] weights = segmentData[i].GetWeights();
					int l = 0;
					for (int weightCount = weights.Length; l < weightCount; l++)
					{
						// Values in 0..255 take one byte and others take two, the same test
						// MeasurePoints uses.
						if (0.0 <= weights[l] && weights[l] <= 255.0)
						{
							writer.WriteByte((byte)weights[l]);
						}
						else
						{
							writer.WriteInt16((short)weights[l]);
						}
					}
					double[] offsets = segmentData[i].GetOffsets();
					int m = 0;
					for (int offsetCount = offsets.Length; m < offsetCount; m++)
					{
						if (0.0 <= offsets[m] && offsets[m] <= 255.0)
						{
							writer.WriteByte((byte)offsets[m]);
						}
						else
						{
							writer.WriteInt16((short)offsets[m]);
						}
					}
				}
				// Padding uses the raw length from GetDataLength, so 13 bytes get 3 padding bytes.
				int length = segmentData[i].GetFirstIndex();
				if (length % 4 != 0)
				{
					writer.WritePadding((uint)(4 - length % 4));
				}
			}
		}

		public override uint GetDataLength(FontModel model)
		{
			SegmentData data = null;
			int paddedLength = 0;
			uint total = 0u;
			List<SegmentData> list = new List<SegmentData>();
			for (int i = 0; i < model.bszv().Length; i++)
			{
				PolylineSettings settings = model.bszv()[i];
				data = new SegmentData();
				if (!settings.GetEnabled())
				{
					data = EncodePoints(settings, data);
				}
				int length = ((!settings.GetEnabled()) ? MeasurePoints(settings, data) : MeasureMarkers(settings));
				paddedLength = length;
				// Rounds up to a multiple of 4, so 13 becomes 16. Both the raw and the padded
				// length are kept in the SegmentData.
				if (paddedLength % 4 != 0)
				{
					paddedLength += 4 - paddedLength % 4;
				}
				data.SetFirstIndex(length);
				data.SetSecondIndex(paddedLength);
				list.Add(data);
				total += (uint)paddedLength;
			}
			// Dictionary.Add throws on a duplicate key, so this method can run only once per
			// instance.
			Values.Add(ResourceStrings2.GetString(-923526203), list.ToArray());
			Values.Add(ResourceStrings2.GetString(-923526199), total);
			// The model flag is 0 when the total fits in 65536 bytes and 1 above that.
			model.bszt()[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526183)] = ((total <= 65536) ? (short)0 : (short)1);
			return total;
		}

		/// <summary>
		/// Flattens all segments into one point list. The first point keeps absolute coordinates,
		/// and each later point becomes a delta from its predecessor rounded to 5 decimals. Each
		/// base code is 1 for a snap-enabled point, else 0.
		/// </summary>
		private SegmentData EncodePoints(PolylineSettings node, SegmentData state)
		{
			if (node.GetSegments().Count == 0)
			{
				return state;
			}
			List<PointCode> codes = new List<PointCode>();
			List<double> deltasX = new List<double>();
			List<double> deltasY = new List<double>();
			List<ItemCollection3> segments = node.GetSegments();
			ItemCollection3 segment = null;
			SnapPoint previous = null;
			bool first = true;
			for (int i = 0; i < segments.Count; i++)
			{
				segment = segments[i];
				for (int j = 0; j < segment.GetItems().Count; j++)
				{
					SnapPoint point = segment.GetItems()[j];
					if (first)
					{
						deltasX.Add(point.GetX());
						deltasY.Add(point.GetY());
						first = false;
					}
					else
					{
						deltasX.Add(Math.Round(point.GetX() - previous.GetX(), 5));
						deltasY.Add(Math.Round(point.GetY() - previous.GetY(), 5));
					}
					codes.Add((PointCode)(point.IsSnapEnabled() ? 1 : 0));
					previous = point;
				}
			}
			List<PointCode> packedCodes = new List<PointCode>();
			List<double> packedX = new List<double>();
			List<double> packedY = new List<double>();
			PointCode lastCode = default(PointCode);
			int run = -1;
			for (int k = 0; k < codes.Count; k++)
			{
				PointCode code = codes[k];
				double dx = deltasX[k];
				double dy = deltasY[k];
				// The first point always stores both values. Within ±255 a value adds 2 or 4 to
				// the code, plus 16 or 32 when non-negative, and only its magnitude is stored.
				if (k == 0)
				{
					if (-255.0 <= dx && dx <= 255.0)
					{
						code += 2;
						if (dx >= 0.0)
						{
							code += 16;
						}
						dx = Math.Abs(dx);
					}
					if (-255.0 <= dy && dy <= 255.0)
					{
						code += 4;
						if (dy >= 0.0)
						{
							code += 32;
						}
						dy = Math.Abs(dy);
					}
					lastCode = code;
					packedCodes.Add(code);
					packedX.Add(dx);
					packedY.Add(dy);
					continue;
				}
				// A zero delta sets its sign bit and stores no value. Outside ±255 the signed
				// delta is stored as is.
				if (dx == 0.0)
				{
					code += 16;
				}
				else
				{
					if (-255.0 <= dx && dx <= 255.0)
					{
						code += 2;
						if (dx > 0.0)
						{
							code += 16;
						}
						dx = Math.Abs(dx);
					}
					packedX.Add(dx);
				}
				if (dy == 0.0)
				{
					code += 32;
				}
				else
				{
					if (-255.0 <= dy && dy <= 255.0)
					{
						code += 4;
						if (dy > 0.0)
						{
							code += 32;
						}
						dy = Math.Abs(dy);
					}
					packedY.Add(dy);
				}
				// A code equal to the last distinct one is run-length packed. The first repeat ORs
				// 8 into the earlier code and appends a count of 1, and later repeats raise that
				// count, so codes A, A, A become A|8 and 2. Deltas of repeated points are still
				// stored.
				if (code == lastCode)
				{
					if (-1 == run)
					{
						run = packedCodes.Count - 1;
						packedCodes[run] |= (PointCode)8;
						packedCodes.Add((PointCode)1);
					}
					else
					{
						packedCodes[run + 1]++;
					}
					continue;
				}
				run = -1;
				lastCode = code;
				packedCodes.Add(code);
			}
			state.SetItems(packedCodes.ToArray());
			state.SetWeights(packedX.ToArray());
			state.SetOffsets(packedY.ToArray());
			return state;
		}

		private int MeasurePoints(PolylineSettings node, SegmentData state)
		{
			if (node.GetSegments().Count == 0)
			{
				return 0;
			}
			// The 12 bytes cover the 10-byte header and the 0 terminator. Each segment end index
			// adds 2 and each code adds 1.
			int length = 12 + node.GetSegments().Count * 2 + state.GetItems().Length;
			double[] weights = state.GetWeights();
			foreach (double weight in weights)
			{
				length += ((0.0 <= weight && weight <= 255.0) ? 1 : 2);
			}
			double[] offsets = state.GetOffsets();
			foreach (double offset in offsets)
			{
				length += ((0.0 <= offset && offset <= 255.0) ? 1 : 2);
			}
			return length;
		}

		/// <summary>
		/// Follows the marker branch of WriteValues: 10 header bytes, then per marker 4 for flags
		/// and index, 2 or 4 for offsets, and 2, 4 or 8 for matrix terms.
		/// </summary>
		private int MeasureMarkers(PolylineSettings node)
		{
			int length = 10;
			ComponentBlock block = null;
			foreach (HandlerSlot item in node.GetMarkers())
			{
				block = item.GetHandler();
				length += 4;
				if (block.GetComponent5() < 0 || block.GetComponent5() > 127 || block.GetComponent6() < 0 || block.GetComponent6() > 127)
				{
					length += 4;
				}
				else
				{
					length += 2;
				}
				if (block.GetComponent2() != 0 || block.GetComponent3() != 0)
				{
					length += 8;
				}
				else if (block.GetComponent1() != 1 || block.GetComponent4() != 1)
				{
					length = ((block.GetComponent1() == block.GetComponent4()) ? (length + 2) : (length + 4));
				}
			}
			return length;
		}
	}
}
