/*
 * Produces a JPEG byte stream chunk by chunk from a JpegEncoder built in the constructor.
 * FillBuffer asks NextChunk for the next non-empty piece and copies it into the base class's chyw
 * buffer, and a zero count ends the stream. NextChunk is a state machine over JpegWriteState.
 * Writers ending with state += 1 move to the next declared enum member, so the enum's declaration
 * order sets the segment order. Compressed data alternates with restart markers until end of
 * image. Marker segments are built in the encoder's shared scratch array addg, so each chunk is
 * copied out before the next call overwrites it.
 */
using System;

using SelneNo;
using SelneNo.ImageOptions;

internal sealed partial class JpegEncodingStream
	: JpegStreamReader
{
	private readonly JpegEncoder encoder;
	private JpegWriteState state;

	public JpegEncodingStream(StreamContainer stream, TiffOptions options, int tileWidth, int tileHeight, int width, int height, long[][] tiles)
		: base(stream)
	{
		this.encoder = new JpegEncoder(stream, options, tileWidth, tileHeight, width, height, tiles);
		this.encoder.adfb();
	}

	/// <returns>True, if there is more data, false otherwise.</returns>
	protected override bool FillBuffer()
	{
		byte[] buffer;
		long count;

		NextChunk(out buffer, out count);

		var jpegData = chyw;
		// Clearing first leaves nothing stale to read when count is zero; Write leaves the
		// position at the end, so it is rewound for the base reader.
		jpegData.SetLength(0);
		if (count > 0)
		{
			jpegData.Write(buffer, 0, (int)count);
			jpegData.Position = 0;
		}

		// A zero-length chunk comes only from an exhausted compressed step or after the end
		// marker, and it ends the stream.
		return count > 0;
	}

	private void NextChunk(out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;

		// A step that produces nothing, such as a null table slot or a zero restart interval,
		// leaves i at 0. The loop then moves to the next state instead of returning an empty
		// chunk, which FillBuffer would treat as the end.
		do
		{
			switch (this.state)
			{
				case JpegWriteState.StartOfImage:
					WriteStartOfImage(out buffer, out i);
					break;
				case JpegWriteState.QuantizationTable0:
					WriteQuantizationTable((byte)0, out buffer, out i);
					break;
				case JpegWriteState.QuantizationTable1:
					WriteQuantizationTable((byte)1, out buffer, out i);
					break;
				case JpegWriteState.QuantizationTable2:
					WriteQuantizationTable((byte)2, out buffer, out i);
					break;
				case JpegWriteState.QuantizationTable3:
					WriteQuantizationTable((byte)3, out buffer, out i);
					break;
				case JpegWriteState.DcTable0:
					WriteDcTable((byte)0, out buffer, out i);
					break;
				case JpegWriteState.DcTable1:
					WriteDcTable((byte)1, out buffer, out i);
					break;
				case JpegWriteState.DcTable2:
					WriteDcTable((byte)2, out buffer, out i);
					break;
				case JpegWriteState.DcTable3:
					WriteDcTable((byte)3, out buffer, out i);
					break;
				case JpegWriteState.AcTable0:
					WriteAcTable((byte)0, out buffer, out i);
					break;
				case JpegWriteState.AcTable1:
					WriteAcTable((byte)1, out buffer, out i);
					break;
				case JpegWriteState.AcTable2:
					WriteAcTable((byte)2, out buffer, out i);
					break;
				case JpegWriteState.AcTable3:
					WriteAcTable((byte)3, out buffer, out i);
					break;
				case JpegWriteState.RestartInterval:
					WriteRestartInterval(out buffer, out i);
					break;
				case JpegWriteState.StartOfFrame:
					WriteStartOfFrame(out buffer, out i);
					break;
				case JpegWriteState.StartOfScan:
					WriteStartOfScan(out buffer, out i);
					break;
				case JpegWriteState.Compressed:
					// A false result returns with i still 0, which ends the stream.
					if (!WriteCompressed(out buffer, out i))
						return;
					break;
				case JpegWriteState.RestartMarker:
					WriteRestartMarker(out buffer, out i);
					break;
				case JpegWriteState.EndOfImage:
					WriteEndOfImage(out buffer, out i);
					break;
				default:
					return;
			}
		} while (i == 0);
	}

	private void WriteAcTable(byte index, out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;
		// A null slot emits no segment, but the state still advances.
		if (this.encoder.adcq()[index] != null)
		{
			buffer = this.encoder.adcq()[index];
			i = (uint)buffer.Length;
		}

		this.state += 1;
	}

	private bool WriteCompressed(out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;

		// When adey reports no pending bytes, adfc is called; if it returns false the chunk stays
		// empty.
		if (this.encoder.adey() == 0)
		{
			if (!this.encoder.adfc())
				return false;

		}

		i = this.encoder.adey();
		// With addc at 0 the array from adde is handed out as is. Otherwise the i bytes starting
		// at addc are copied into a new array, since FillBuffer writes from index 0; addc 100 with
		// adey 50 copies bytes 100 to 149.
		if (this.encoder.addc() == 0)
		{
			buffer = this.encoder.adde();
		}
		else
		{
			buffer = new byte[i];
			Buffer.BlockCopy(this.encoder.adde(), this.encoder.addc(), buffer, 0, (int)i);
		}

		this.encoder.adez(0);

		// Once adew is 0, the phase picks the next state. In Strip phase, ades below adeu leads to
		// a restart marker and anything else to end of image; EndOfFile leads to end of image.
		// Otherwise the state stays Compressed and the next call fetches more data.
		if (this.encoder.adew() == 0)
		{
			var model = this.encoder.adeq();
			if (model == JpegEncoder.EncoderPhase.Strip)
			{
				if (this.encoder.ades() < this.encoder.adeu())
					this.state = JpegWriteState.RestartMarker;
				else
					this.state = JpegWriteState.EndOfImage;
			}
			else if (model == JpegEncoder.EncoderPhase.EndOfFile)
			{
				this.state = JpegWriteState.EndOfImage;
			}
		}

		return true;
	}

	private void WriteDcTable(byte index, out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;
		if (this.encoder.adco()[index] != null)
		{
			buffer = this.encoder.adco()[index];
			i = (uint)buffer.Length;
		}

		this.state += 1;
	}

	private void WriteRestartInterval(out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;

		// A zero adec writes nothing. Otherwise six bytes are written: FF DD, length 4, then adec
		// big-endian, so 300 gives 01 2C.
		if (this.encoder.adec() != 0)
		{
			encoder.addg()[0] = 0xff;
			encoder.addg()[1] = 0xDD;
			encoder.addg()[2] = 0x00;
			encoder.addg()[3] = 0x04;
			encoder.addg()[4] = (byte)(this.encoder.adec() >> 8);
			encoder.addg()[5] = (byte)(this.encoder.adec());
			i = 6;
			buffer = encoder.addg();
		}

		this.state += 1;
	}

	private void WriteEndOfImage(out byte[] buffer, out long i)
	{
		encoder.addg()[0] = 0xff;
		encoder.addg()[1] = 0xd9;
		i = 2;
		buffer = encoder.addg();
		this.state += 1;

		return;
	}

	private void WriteQuantizationTable(byte index, out byte[] buffer, out long i)
	{
		buffer = null;
		i = 0;
		if (this.encoder.adcm()[index] != null)
		{
			buffer = this.encoder.adcm()[index];
			i = (uint)buffer.Length;
		}

		this.state += 1;
	}

	private void WriteRestartMarker(out byte[] buffer, out long i)
	{
		encoder.addg()[0] = 0xff;
		// The marker byte is D0 plus the adei counter, which is bumped and wrapped from 8 to 0, so
		// markers cycle D0 to D7. The state goes back to Compressed instead of advancing.
		encoder.addg()[1] = (byte)(0xd0 + this.encoder.adei());
		this.encoder.adej((byte)(this.encoder.adei() + 1));
		if (this.encoder.adei() == 8)
		{
			this.encoder.adej(0);
		}
		i = 2;
		buffer = encoder.addg();
		this.state = JpegWriteState.Compressed;

		return;
	}

	private void WriteStartOfFrame(out byte[] buffer, out long i)
	{
		// The length field, 8 + 3 per component, excludes the marker, so the chunk is 10 + 3n
		// bytes: 19 for 3 components. Byte 4 is precision 8, adeo and adem follow as big-endian
		// 16-bit values, then the count adeg and three bytes per component from adcs, adcu and
		// adcw starting at index adee.
		encoder.addg()[0] = 0xff;
		encoder.addg()[1] = this.encoder.adek();
		encoder.addg()[2] = 0x00;
		encoder.addg()[3] = (byte)(8 + this.encoder.adeg() * 3);
		encoder.addg()[4] = 8;
		encoder.addg()[5] = (byte)(this.encoder.adeo() >> 8);
		encoder.addg()[6] = (byte)(this.encoder.adeo());
		encoder.addg()[7] = (byte)(this.encoder.adem() >> 8);
		encoder.addg()[8] = (byte)(this.encoder.adem());
		encoder.addg()[9] = this.encoder.adeg();
		for (byte j = 0; ((j < this.encoder.adeg())); j++)
		{
			encoder.addg()[(10 + (j * 3))] = this.encoder.adcs()[(this.encoder.adee() + j)];
			encoder.addg()[((10 + (j * 3)) + 1)] = this.encoder.adcu()[(this.encoder.adee() + j)];
			encoder.addg()[((10 + (j * 3)) + 2)] = this.encoder.adcw()[(this.encoder.adee() + j)];
		}
		i = (uint)(10 + this.encoder.adeg() * 3);
		buffer = encoder.addg();
		this.state += 1;

		return;
	}

	private void WriteStartOfImage(out byte[] buffer, out long i)
	{
		encoder.addg()[0] = 0xff;
		encoder.addg()[1] = 0xd8;
		i = 2;
		buffer = encoder.addg();
		this.state += 1;

		return;
	}

	private void WriteStartOfScan(out byte[] buffer, out long i)
	{
		// The length is 6 + 2 per component, so the chunk is 8 + 2n bytes, 14 for 3 components.
		// Each component takes one byte from adcy and one from adda at index adee + j, and the
		// segment closes with 00 3F 00.
		encoder.addg()[0] = 0xff;
		encoder.addg()[1] = 0xDA;
		encoder.addg()[2] = 0x00;
		encoder.addg()[3] = (byte)(6 + this.encoder.adeg() * 2);
		encoder.addg()[4] = this.encoder.adeg();
		for (byte j = 0; ((j < this.encoder.adeg())); j++)
		{
			encoder.addg()[(5 + (j * 2))] = this.encoder.adcy()[(this.encoder.adee() + j)];
			encoder.addg()[((5 + (j * 2)) + 1)] = this.encoder.adda()[(this.encoder.adee() + j)];
		}
		encoder.addg()[(5 + this.encoder.adeg() * 2)] = 0x00;
		encoder.addg()[(5 + this.encoder.adeg() * 2) + 1] = 0x3f;
		encoder.addg()[(5 + this.encoder.adeg() * 2) + 2] = 0x00;
		i = (uint)(8 + this.encoder.adeg() * 2);
		buffer = encoder.addg();
		this.state += 1;

		return;
	}
}
