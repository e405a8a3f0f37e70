/*
 * Decodes a CoordinateRecord2 from the state's header into a flat float array with three values
 * per point. ReadEntity drives the sequence: it takes flags from the header, works out the
 * per-axis layout and the entry lengths, and sizes the coordinate array. It then fills the array
 * either with raw header floats or by unpacking a bit-packed payload linearly or predictively,
 * reads the values for axes not stored per point, and finally spreads everything into x,y,z
 * triplets. Fields such as channelCount, blockSize, entryCount, capacity and the payload buffer
 * live on the decoder and persist between calls. ReadEntity and its decoding helpers catch
 * exceptions and report false.
 */
using System;

internal sealed class BlockDecoder3 : CodecBase4
{
	/// <summary>
	/// Number of points in the record; each point occupies three floats once the axes are expanded.
	/// </summary>
	private int channelCount;

	/// <summary>
	/// Capacity, in points, of the last coordinate array allocated by PrepareCoordinates; it only
	/// grows there, so smaller later records keep the larger size.
	/// </summary>
	private int blockSize;

	/// <summary>
	/// Count of stored values, computed by ComputeReadOffset: channelCount for each per-point axis,
	/// one for each shared axis, entryCount for each per-entry axis and none for zero axes.
	/// </summary>
	private int readOffset;

	/// <summary>
	/// Number of axes stored per point (0 to 3), counted by CountImplicitAxes as the axes whose two
	/// flag bits are both clear.
	/// </summary>
	private int stride;

	private int entryCount;

	/// <summary>
	/// Allocated length of entryLengths, which may exceed entryCount after GrowEntryLengths.
	/// </summary>
	private int capacity;

	private int[] entryLengths;

	/// <summary>
	/// Six floats: for each stored axis i, entry i is the low end and entry stride + i the high end
	/// of its quantized range, as DecodePredictive uses them.
	/// </summary>
	private float[] coefficients;

	private int partCount;

	/// <summary>
	/// Two floats used as the range when the extra values are unpacked in ReadExtraValues.
	/// </summary>
	private float[] lookupTable;

	/// <summary>
	/// 4 means raw floats, 1 linear unpacking and 6 predictive decoding; any other value makes
	/// ReadEntity fail.
	/// </summary>
	private byte codebookType;

	private byte[] payloadBytes;

	private int payloadLength;

	/// <summary>
	/// Size of payloadBytes as tracked by the decoder; a new buffer is allocated only when a
	/// payload is longer than this.
	/// </summary>
	private int payloadCapacity;

	private int bitWidth;

	/// <summary>
	/// Flag bits 1 and 2 (values 2 and 4) choose how entry lengths are obtained.
	/// </summary>
	private readonly int entryFlagsMask = 6;

	/// <summary>
	/// Each axis mask covers two flag bits: 0 means one value per point, 1 all zero, 2 one shared
	/// value and 3 one value per entry. The first axis uses bits 8-9 (256, 512, 768), the second
	/// bits 10-11 and the third bits 12-13.
	/// </summary>
	private readonly int firstAxisMask = 768;

	private readonly int secondAxisMask = 3072;

	private readonly int thirdAxisMask = 12288;

	/// <summary>
	/// Union of the three axis masks (768 | 3072 | 12288); a zero result means all three axes are
	/// stored per point.
	/// </summary>
	private readonly int axisMask = 16128;

	public BlockDecoder3()
	{
	}

	internal int GetChannelCount()
	{
		return this.channelCount;
	}

	private void SetChannelCount(int value)
	{
		this.channelCount = value;
	}

	internal int GetBlockSize()
	{
		return this.blockSize;
	}

	private void SetBlockSize(int value)
	{
		this.blockSize = value;
	}

	internal int GetReadOffset()
	{
		return this.readOffset;
	}

	private void SetReadOffset(int value)
	{
		this.readOffset = value;
	}

	internal int GetStride()
	{
		return this.stride;
	}

	private void SetStride(int value)
	{
		this.stride = value;
	}

	internal int GetEntryCount()
	{
		return this.entryCount;
	}

	private void SetEntryCount(int value)
	{
		this.entryCount = value;
	}

	internal int GetCapacity()
	{
		return this.capacity;
	}

	private void SetCapacity(int value)
	{
		this.capacity = value;
	}

	internal int[] GetEntryLengths()
	{
		return this.entryLengths;
	}

	private void SetEntryLengths(int[] value)
	{
		this.entryLengths = value;
	}

	internal float[] GetCoefficients()
	{
		return this.coefficients;
	}

	private void SetCoefficients(float[] value)
	{
		this.coefficients = value;
	}

	internal int GetPartCount()
	{
		return this.partCount;
	}

	private void SetPartCount(int value)
	{
		this.partCount = value;
	}

	internal float[] GetLookupTable()
	{
		return this.lookupTable;
	}

	private void SetLookupTable(float[] value)
	{
		this.lookupTable = value;
	}

	internal byte GetCodebookType()
	{
		return this.codebookType;
	}

	private void SetCodebookType(byte value)
	{
		this.codebookType = value;
	}

	internal byte[] GetPayloadBytes()
	{
		return this.payloadBytes;
	}

	private void SetPayloadBytes(byte[] value)
	{
		this.payloadBytes = value;
	}

	internal int GetPayloadLength()
	{
		return this.payloadLength;
	}

	private void SetPayloadLength(int value)
	{
		this.payloadLength = value;
	}

	internal int GetPayloadCapacity()
	{
		return this.payloadCapacity;
	}

	private void SetPayloadCapacity(int value)
	{
		this.payloadCapacity = value;
	}

	internal int GetBitWidth()
	{
		return this.bitWidth;
	}

	private void SetBitWidth(int value)
	{
		this.bitWidth = value;
	}

	/// <summary>
	/// Length of the coefficients array: a low and a high value for up to three axes.
	/// </summary>
	internal int GetSampleWidth()
	{
		return 6;
	}

	/// <summary>
	/// Length of the lookup table: a low and a high value for the extra values.
	/// </summary>
	internal int GetPairWidth()
	{
		return 2;
	}

	/// <summary>
	/// Supplies a new CoordinateRecord2 as the element ReadEntity and ProcessEntity expect; any
	/// other element type makes them return false.
	/// </summary>
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new CoordinateRecord2();
	}

	/// <summary>
	/// Runs the full decode in a fixed order, because each step reads fields set by the one before:
	/// flags and stride, entry lengths, readOffset, codebook type, array sizing, payload, decoding,
	/// extra values, axis expansion. The null-state check sits outside the try and throws; every
	/// later failure, including thrown exceptions, yields false.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}
		CoordinateRecord2 record = element as CoordinateRecord2;
		if (record == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			// Fresh coefficient and lookup arrays are made on each call, so values from an earlier
			// record are not carried over.
			this.SetCoefficients(new float[this.GetSampleWidth()]);
			this.SetLookupTable(new float[this.GetPairWidth()]);
			record.SetFlags(state.GetHeader().__ne47e66a6f7150fdbfe6edd70());
			int num;
			if (!this.CountImplicitAxes(record.GetFlags(), out num))
			{
				return false;
			}
			this.SetStride(num);
			this.SetChannelCount(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			// Flag bit 4 forces a single entry; otherwise bit 2 takes the entry count from the
			// header and allocates a lengths array of matching size.
			if ((record.GetFlags() & this.entryFlagsMask) != 0)
			{
				if ((record.GetFlags() & 4) != 0)
				{
					this.SetEntryCount(1);
				}
				else if ((record.GetFlags() & 2) != 0)
				{
					this.SetEntryCount(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
					this.SetCapacity(this.GetEntryCount());
					this.SetEntryLengths(new int[this.GetCapacity()]);
				}
			}
			int num2 = 0;
			if ((record.GetFlags() & this.entryFlagsMask) != 0)
			{
				// Each entry's length comes from a separate __nb8657ea6b4170abd9ef9976c call, in
				// entry order.
				for (int i = 0; i < this.GetEntryCount(); i++)
				{
					this.GetEntryLengths()[i] = state.GetHeader().__nb8657ea6b4170abd9ef9976c();
				}
			}
			else
			{
				// Without entry flags a running total is kept: each slot receives the cumulative
				// sum and entryCount advances until the total reaches channelCount, growing the
				// array whenever it is full.
				while (num2 < this.GetChannelCount())
				{
					if (this.GetEntryCount() >= this.GetCapacity() && !this.GrowEntryLengths())
					{
						return false;
					}
					num2 += this.GetEntryLengths()[this.GetEntryCount()];
					this.GetEntryLengths()[this.GetEntryCount()] = num2;
					this.SetEntryCount(this.GetEntryCount() + 1);
				}
			}
			if (!this.ComputeReadOffset(record))
			{
				return false;
			}
			// Flag bit 1 lets the header choose the codebook type; otherwise raw floats (type 4)
			// are used.
			if ((record.GetFlags() & 1) != 0)
			{
				this.SetCodebookType(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
			}
			else
			{
				this.SetCodebookType(4);
			}
			// Sizes the coordinate array for channelCount points before any decoding writes into
			// it.
			if (!this.PrepareCoordinates(this.GetChannelCount(), null, record))
			{
				return false;
			}
			if (this.GetCodebookType() != 4)
			{
				if (!this.ReadQuantizationData(state, record))
				{
					return false;
				}
			}
			else
			{
				// Raw mode takes readOffset floats directly from the header into the start of the
				// coordinate array, with no payload.
				for (int j = 0; j < this.GetReadOffset(); j++)
				{
					record.GetCoordinates()[j] = state.GetHeader().__n09e59ef141762d99c78817ac();
				}
			}
			// Dispatches type 6 to DecodePredictive and type 1 to DecodeLinear; any other non-raw
			// type throws, and the catch turns that into false.
			if (this.GetCodebookType() != 4)
			{
				if (this.GetCodebookType() != 1)
				{
					if (this.GetCodebookType() != 6)
					{
						throw new Exception(ResourceStrings2.GetString(-923393202));
					}
					if (!this.DecodePredictive(record))
					{
						return false;
					}
				}
				else if (!this.DecodeLinear(record))
				{
					return false;
				}
			}
			// Only the payload-based types carry the trailing extra-value section.
			if (this.GetCodebookType() != 4 && !this.ReadExtraValues(state, record))
			{
				return false;
			}
			// Runs for every type, so raw values are also spread into triplets when any axis flag
			// is set.
			if (!this.ApplyAxisExpansion(record))
			{
				return false;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// When the stack is non-empty, attaches the record to the collection returned by emlr() on the
	/// stack's top element, then defers to the base processing. A null state or an element that is
	/// not a CoordinateRecord2 gives false without touching the stack.
	/// </summary>
	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		CoordinateRecord2 record;
		bool result;
		if (state == null)
		{
			result = false;
		}
		else if ((record = (element as CoordinateRecord2)) == null)
		{
			result = false;
		}
		else
		{
			if (state.GetStack().Count > 0)
			{
				state.GetStack().Peek().emlr().Add(record);
			}
			result = base.ProcessEntity(state, record);
		}
		return result;
	}

	private bool HasFirstAxis(int flags)
	{
		return (flags & this.firstAxisMask) != 0;
	}

	private bool HasSecondAxis(int flags)
	{
		return (flags & this.secondAxisMask) != 0;
	}

	private bool HasThirdAxis(int flags)
	{
		return (flags & this.thirdAxisMask) != 0;
	}

	/// <summary>
	/// Counts the axes with both flag bits clear, i.e. the axes stored per point. Example: flags
	/// 512 | 4096 leave only the second axis clear, so count is 1.
	/// </summary>
	private bool CountImplicitAxes(int flags, out int count)
	{
		count = 0;
		try
		{
			if (!this.HasFirstAxis(flags))
			{
				count++;
			}
			if (!this.HasSecondAxis(flags))
			{
				count++;
			}
			if (!this.HasThirdAxis(flags))
			{
				count++;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Fills the quantization ranges and loads the packed payload. With flag bit 8 all six ranges
	/// are copied from the state's weights; otherwise 2 * stride floats come from the header. The
	/// bit width and then the payload length are taken from the header, in that order.
	/// </summary>
	private bool ReadQuantizationData(IRenderState2 state, CoordinateRecord2 record)
	{
		bool result;
		try
		{
			int num;
			if ((record.GetFlags() & 8) != 0)
			{
				float[] array = state.GetWeights();
				if (array == null)
				{
					throw new Exception(ResourceStrings2.GetString(-923393229));
				}
				float[] array2 = this.GetCoefficients();
				int num2 = this.GetSampleWidth();
				Array.Copy(array, array2, num2);
			}
			else
			{
				for (num = 0; num < 2 * this.GetStride(); num++)
				{
					this.GetCoefficients()[num] = state.GetHeader().__n09e59ef141762d99c78817ac();
				}
			}
			this.SetBitWidth(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			this.SetPayloadLength(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			if (this.GetPayloadCapacity() < this.GetPayloadLength())
			{
				this.SetPayloadBytes(new byte[this.GetPayloadLength()]);
				this.SetPayloadCapacity(this.GetPayloadLength());
			}
			this.SetPayloadBytes(state.GetHeader().__n58bdc1ade8140a15f907e032(this.GetPayloadLength()));
		}
		catch (Exception)
		{
			result = false;
			return result;
		}
		result = true;
		return result;
	}

	/// <summary>
	/// Turns the payload into channelCount * stride floats and copies them to the start of the
	/// coordinate array. When all axes are per point (stride 3) and samples are 8-bit, it uses
	/// PixelDecoder.ExpandTripletRows; every other combination goes through
	/// PixelDecoder.UnpackSamples with the bit width and ranges.
	/// </summary>
	private bool DecodeLinear(CoordinateRecord2 record)
	{
		float[] array = null;
		bool result;
		try
		{
			if (this.GetBitWidth() != 8 || (record.GetFlags() & this.axisMask) != 0)
			{
				if (!PixelDecoder.UnpackSamples(this.GetChannelCount(), this.GetStride(), this.GetBitWidth(), this.GetCoefficients(), this.GetPayloadBytes(), ref array))
				{
					result = false;
					return result;
				}
			}
			else if (!PixelDecoder.ExpandTripletRows(this.GetChannelCount(), this.GetPayloadBytes(), ref array, this.GetCoefficients()))
			{
				result = false;
				return result;
			}
			Array.Copy(array, record.GetCoordinates(), this.GetChannelCount() * this.GetStride());
		}
		catch (Exception)
		{
			result = false;
			return result;
		}
		result = true;
		return result;
	}

	/// <summary>
	/// Limits value to [min, max]; e.g. with range 0..255, -3 becomes 0 and 300 becomes 255.
	/// </summary>
	private void Clamp(ref int value, int min, int max)
	{
		value = (value < min) ? min : ((value > max) ? max : value);
	}

	/// <summary>
	/// Predicts a point's quantized values from earlier points. From index 2 on it extrapolates
	/// linearly (previous 10 and before-previous 7 give 13); at index 1 it copies the previous
	/// point, and the first point predicts zeros.
	/// </summary>
	private void Predict(int index, int count, int[] previous, int[] beforePrevious, int[] predicted)
	{
		if (index >= 2)
		{
			for (int i = 0; i < count; i++)
			{
				predicted[i] = previous[i] + (previous[i] - beforePrevious[i]);
			}
		}
		else if (index >= 1)
		{
			for (int i = 0; i < count; i++)
			{
				predicted[i] = previous[i];
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				predicted[i] = 0;
			}
		}
	}

	/// <summary>
	/// Decodes points whose stored values are a prediction minus a signed residual read from the
	/// bit buffer. A decoded value equal to maxValue maps exactly to the axis high end; any other
	/// value is scaled up from the low end. Example with bitWidth 8: maxValue is 255 and a range of
	/// 0..10 gives a scale of 10/255, so a decoded 51 becomes 2.0.
	/// </summary>
	private bool DecodePredictive(CoordinateRecord2 record)
	{
		try
		{
			float[] scales = new float[3];
			int[] history = new int[6];
			int[] predicted = new int[3];
			int[] residuals = new int[3];
			BitBuffer3 bits = new BitBuffer3();
			int offset = 0;
			// The shift is done in long so that a bit width of 31 does not overflow before one is
			// subtracted.
			int maxValue = (int)((1L << this.GetBitWidth()) - 1L);
			float step = 1f / (float)maxValue;
			for (int i = 0; i < this.GetStride(); i++)
			{
				scales[i] = (this.GetCoefficients()[this.GetStride() + i] - this.GetCoefficients()[i]) * step;
			}
			// LoadWords receives the payload and its length before any ReadBits call.
			bits.LoadWords(this.GetPayloadLength(), this.GetPayloadBytes());
			float[] coordinates = record.GetCoordinates();
			int[] previous = new int[history.Length];
			Array.Copy(history, previous, previous.Length);
			int[] beforePrevious = new int[history.Length - 3];
			Array.Copy(history, 3, beforePrevious, 0, beforePrevious.Length);
			for (int i = 0; i < this.GetChannelCount(); i++)
			{
				this.Predict(i, this.GetStride(), previous, beforePrevious, predicted);
				int[] current = beforePrevious;
				for (int j = 0; j < this.GetStride(); j++)
				{
					this.Clamp(ref predicted[j], 0, maxValue);
					// Each residual takes bitWidth + 1 bits and is recentred by maxValue; with
					// bitWidth 8 a raw 300 gives 45 and a raw 0 gives -255.
					residuals[j] = bits.ReadBits(this.GetBitWidth() + 1) - maxValue;
					current[j] = predicted[j] - residuals[j];
					if (current[j] != maxValue)
					{
						coordinates[offset + j] = (float)current[j] * scales[j] + this.GetCoefficients()[j];
					}
					else
					{
						coordinates[offset + j] = this.GetCoefficients()[j + this.GetStride()];
					}
				}
				// Output advances by stride floats per point, and previous and beforePrevious swap
				// places before the next Predict call.
				offset += this.GetStride();
				int[] swap = previous;
				previous = beforePrevious;
				beforePrevious = swap;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads the values for axes that are not stored per point and places them right after the
	/// channelCount * stride per-point values, where ExpandAxes expects them. partCount is
	/// readOffset minus the per-point values; e.g. readOffset 5, stride 1 and channelCount 4 give
	/// 1.
	/// </summary>
	private bool ReadExtraValues(IRenderState2 state, CoordinateRecord2 record)
	{
		float[] array = null;
		int num = 0;
		try
		{
			if ((record.GetFlags() & this.axisMask) != 0)
			{
				this.SetPartCount(this.GetReadOffset() - this.GetStride() * this.GetChannelCount());
			}
			else
			{
				this.SetPartCount(0);
			}
			// A single extra value is taken as a raw header float into the first slot after the
			// per-point values.
			if (this.GetPartCount() == 1)
			{
				num = this.GetStride() * this.GetChannelCount();
				record.GetCoordinates()[num] = state.GetHeader().__n09e59ef141762d99c78817ac();
			}
			// The header must next yield a byte equal to 1, otherwise the record is rejected.
			if (state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0] != 1)
			{
				return false;
			}
			// Without flag bit 8 the two-entry range is read from the header; with it, the table
			// stays as ReadEntity allocated it.
			if ((record.GetFlags() & 8) == 0)
			{
				for (int i = 0; i < 2; i++)
				{
					this.GetLookupTable()[i] = state.GetHeader().__n09e59ef141762d99c78817ac();
				}
			}
			this.SetPayloadLength(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			if (this.GetPayloadCapacity() < this.GetPayloadLength())
			{
				this.SetPayloadBytes(new byte[this.GetPayloadLength()]);
				this.SetPayloadCapacity(this.GetPayloadLength());
			}
			this.SetPayloadBytes(state.GetHeader().__n58bdc1ade8140a15f907e032(this.GetPayloadLength()));
			num = this.GetStride() * this.GetChannelCount();
			// Unpacks partCount samples of one component each, using the same bit width as the
			// main payload.
			if (!PixelDecoder.UnpackSamples(this.GetPartCount(), 1, this.GetBitWidth(), this.GetLookupTable(), this.GetPayloadBytes(), ref array))
			{
				return false;
			}
			Array.Copy(array, 0, record.GetCoordinates(), num, this.GetPartCount());
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	private bool IsFirstAxisPerEntry(int flags)
	{
		return (flags & this.firstAxisMask) == 768;
	}

	private bool IsFirstAxisShared(int flags)
	{
		return (flags & this.firstAxisMask) == 512;
	}

	private bool IsFirstAxisZero(int flags)
	{
		return (flags & this.firstAxisMask) == 256;
	}

	private bool IsSecondAxisZero(int flags)
	{
		return (flags & this.secondAxisMask) == 1024;
	}

	private bool IsSecondAxisShared(int flags)
	{
		return (flags & this.secondAxisMask) == 2048;
	}

	private bool IsSecondAxisPerEntry(int flags)
	{
		return (flags & this.secondAxisMask) == 3072;
	}

	private bool IsThirdAxisZero(int flags)
	{
		return (flags & this.thirdAxisMask) == 4096;
	}

	private bool IsThirdAxisShared(int flags)
	{
		return (flags & this.thirdAxisMask) == 8192;
	}

	private bool IsThirdAxisPerEntry(int flags)
	{
		return (flags & this.thirdAxisMask) == 12288;
	}

	/// <summary>
	/// Spreads a packed source array into target triplets (x,y,z per point). First, for each point,
	/// the per-point axes are copied in axis order from the front of source. Then each flagged axis
	/// in turn takes further source values: per-entry mode writes one value to lengths[i]
	/// consecutive points per entry, shared mode writes one value to every point, and zero mode
	/// writes 0 without consuming input. Example: count 4, lengths [3,1], first axis per-entry:
	/// target[0], [3] and [6] get one value and target[9] gets the next.
	/// </summary>
	private bool ExpandAxes(int count, float[] source, int entries, int[] lengths, int flags, float[] target)
	{
		int num = 0;
		int num2 = 0;
		try
		{
			for (int num3 = 0; num3 < count; num3++)
			{
				if (!this.HasFirstAxis(flags))
				{
					target[num3 * 3] = source[num2++];
				}
				if (!this.HasSecondAxis(flags))
				{
					target[num3 * 3 + 1] = source[num2++];
				}
				if (!this.HasThirdAxis(flags))
				{
					target[num3 * 3 + 2] = source[num2++];
				}
			}
			if (this.HasFirstAxis(flags))
			{
				num = 0;
				if (this.IsFirstAxisPerEntry(flags))
				{
					for (int i = 0; i < entries; i++)
					{
						for (int j = 0; j < lengths[i]; j++)
						{
							target[num] = source[num2];
							num += 3;
						}
						num2++;
					}
				}
				else if (this.IsFirstAxisShared(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = source[num2];
						num += 3;
					}
					num2++;
				}
				else if (this.IsFirstAxisZero(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = 0f;
						num += 3;
					}
				}
				else
				{
					throw new Exception(ResourceStrings2.GetString(-923392817));
				}
			}
			if (this.HasSecondAxis(flags))
			{
				num = 1;
				if (this.IsSecondAxisPerEntry(flags))
				{
					for (int i = 0; i < entries; i++)
					{
						for (int j = 0; j < lengths[i]; j++)
						{
							target[num] = source[num2];
							num += 3;
						}
						num2++;
					}
				}
				else if (this.IsSecondAxisShared(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = source[num2];
						num += 3;
					}
					num2++;
				}
				else if (this.IsSecondAxisZero(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = 0f;
						num += 3;
					}
				}
				else
				{
					throw new Exception(ResourceStrings2.GetString(-923392817));
				}
			}
			if (this.HasThirdAxis(flags))
			{
				num = 2;
				if (this.IsThirdAxisPerEntry(flags))
				{
					for (int i = 0; i < entries; i++)
					{
						for (int j = 0; j < lengths[i]; j++)
						{
							target[num] = source[num2];
							num += 3;
						}
						num2++;
					}
				}
				else if (this.IsThirdAxisShared(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = source[num2];
						num += 3;
					}
				}
				else if (this.IsThirdAxisZero(flags))
				{
					for (int i = 0; i < count; i++)
					{
						target[num] = 0f;
						num += 3;
					}
				}
				else
				{
					throw new Exception(ResourceStrings2.GetString(-923392817));
				}
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// When any axis flag is set, replaces the record's coordinates with a new blockSize * 3 array
	/// built by ExpandAxes; with no axis flags the decoded data is already in triplet order and is
	/// left as is. On failure the coordinates are cleared and blockSize is reset to 0, so the next
	/// PrepareCoordinates call with a positive count allocates again.
	/// </summary>
	private bool ApplyAxisExpansion(CoordinateRecord2 record)
	{
		try
		{
			if ((record.GetFlags() & this.axisMask) != 0)
			{
				if (this.GetReadOffset() <= 0)
				{
					throw new Exception(ResourceStrings2.GetString(-923392856));
				}
				float[] array = new float[this.GetBlockSize() * 3];
				bool result;
				if (!this.ExpandAxes(this.GetChannelCount(), record.GetCoordinates(), this.GetEntryCount(), this.GetEntryLengths(), record.GetFlags(), array))
				{
					record.SetCoordinates(null);
					this.SetBlockSize(0);
					result = false;
					return result;
				}
				record.SetCoordinates(array);
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Grows entryLengths by 16 slots while capacity is at most 100 and doubles it beyond that,
	/// copying the first entryCount values; e.g. 96 becomes 112, then 112 becomes 224.
	/// </summary>
	private bool GrowEntryLengths()
	{
		int[] array = null;
		try
		{
			if (this.GetCapacity() > 100)
			{
				this.SetCapacity(this.GetCapacity() * 2);
				array = new int[this.GetCapacity()];
				Array.Copy(this.GetEntryLengths(), array, this.GetEntryCount());
				this.SetEntryLengths(array);
			}
			else
			{
				this.SetCapacity(this.GetCapacity() + 16);
				array = new int[this.GetCapacity()];
				Array.Copy(this.GetEntryLengths(), array, this.GetEntryCount());
				this.SetEntryLengths(array);
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Counts how many stored values the axis layout needs. Example: channelCount 4, entryCount 2,
	/// first axis shared (512), second per point (0), third zero (4096) give readOffset = 1 + 4 + 0
	/// = 5. Zero-mode values match no case and add nothing, and a non-positive entryCount throws
	/// and returns false.
	/// </summary>
	private bool ComputeReadOffset(CoordinateRecord2 record)
	{
		int num;
		try
		{
			if (this.GetEntryCount() <= 0)
			{
				throw new Exception(ResourceStrings2.GetString(-923392939));
			}
			this.SetReadOffset(0);
			num = (record.GetFlags() & this.firstAxisMask);
			switch (num)
			{
			case 0:
				this.SetReadOffset(this.GetReadOffset() + this.GetChannelCount());
				break;
			case 512:
				this.SetReadOffset(this.GetReadOffset() + 1);
				break;
			case 768:
				this.SetReadOffset(this.GetReadOffset() + this.GetEntryCount());
				break;
			}
			num = (record.GetFlags() & this.secondAxisMask);
			switch (num)
			{
			case 0:
				this.SetReadOffset(this.GetReadOffset() + this.GetChannelCount());
				break;
			case 2048:
				this.SetReadOffset(this.GetReadOffset() + 1);
				break;
			case 3072:
				this.SetReadOffset(this.GetReadOffset() + this.GetEntryCount());
				break;
			}
			num = (record.GetFlags() & this.thirdAxisMask);
			switch (num)
			{
			case 0:
				this.SetReadOffset(this.GetReadOffset() + this.GetChannelCount());
				break;
			case 8192:
				this.SetReadOffset(this.GetReadOffset() + 1);
				break;
			case 12288:
				this.SetReadOffset(this.GetReadOffset() + this.GetEntryCount());
				break;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Records count as channelCount and allocates a 3 * count coordinate array on the record only
	/// when count exceeds blockSize; otherwise the record's existing array is kept. Non-null values
	/// are copied in as count triplets.
	/// </summary>
	private bool PrepareCoordinates(int count, float[] values, CoordinateRecord2 record)
	{
		try
		{
			this.SetChannelCount(count);
			if (this.GetChannelCount() > this.GetBlockSize())
			{
				this.SetBlockSize(this.GetChannelCount());
				record.SetCoordinates(new float[3 * this.GetBlockSize()]);
			}
			if (values != null)
			{
				Array.Copy(values, record.GetCoordinates(), this.GetChannelCount() * 3);
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
