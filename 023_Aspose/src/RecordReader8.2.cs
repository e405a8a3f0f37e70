/*
 * Reads a record whose signature must be LutBToAType; any other signature throws DataException
 * before anything else is read. The start position is saved first because the five offsets read
 * after the header are relative to it. Each non-zero offset seeks the reader and fills one part in
 * a fixed order: curves, a twelve-item block, curves, a nested structure, curves. A zero offset
 * leaves that part unread.
 */
using System;
using System.Data;

internal class RecordReader8 : RecordBase
{
	public RecordReader8() {
	}

	public override void Read(ByteReader reader)
	{
		long position = reader.kmt();
		dre = (ColorSpaceSignature)reader.kmq();
		Validate();
		drf = reader.kmq();
		cae = reader.d();
		caf = reader.d();
		reader.kmp();
		uint[] array = reader.kmv(5);
		if (array[0] != 0)
		{
			// Offsets count from the record start, so an offset of 32 seeks to position + 32.
			reader.d((long)position + (long)array[0]);
			ReadCurves(c(), reader);
		}

		if (array[1] != 0)
		{
			reader.d((long)position + (long)array[1]);
			d(reader.c(12));
		}

		if (array[2] != 0)
		{
			reader.d((long)position + (long)array[2]);
			ReadCurves(v(), reader);
		}

		if (array[3] != 0)
		{
			reader.d((long)position + (long)array[3]);
			d(0, 0).d(reader);
		}

		if (array[4] != 0)
		{
			reader.d((long)position + (long)array[4]);
			ReadCurves(d(), reader);
		}
	}

	protected override void Validate()
	{
		if (dre != ColorSpaceSignature.LutBToAType)
		{
			throw new DataException();
		}
	}

	private static void ReadCurves(CurveTagData[] curves, ByteReader reader)
	{
		for (byte b = 0; b < curves.Length; b++)
		{
			// The signature is read and the reader then rewinds, so the curve's own reader starts
			// at the signature.
			long position = reader.kmt();
			ColorSpaceSignature signature = (ColorSpaceSignature)reader.kmq();
			reader.d(position);
			switch (signature)
			{
			case ColorSpaceSignature.CurveType:
			case ColorSpaceSignature.ParametricCurveType:
				curves[b] = (CurveTagData)CurveData.d(signature);
				curves[b].W5iFd(reader);
				break;
			default:
				// Only the two curve signatures are accepted, and any other stops the whole read.
				throw new NotSupportedException(ResourceStrings.GetString(-1405617787));
			}
		}
	}
}
