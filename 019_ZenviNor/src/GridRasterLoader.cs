/*
 * Decodes one MarkerRecord3 grid entity from the render state and attaches it to the state's
 * current parent. ReadEntity sizes the record from two header counts, then takes its point data
 * either through ReadBlock and ReadAttribute or straight from the header, depending on the
 * record's degree bits. ProcessEntity then links the record into the top of the state's stack
 * before handing it to the base class.
 */
using System;

internal sealed class GridRasterLoader : MeshDecoderBase
{
	private int columnCount;

	private int rowCount;

	private int GetColumnCount()
	{
		return columnCount;
	}

	private void SetColumnCount(int value)
	{
		columnCount = value;
	}

	private int GetRowCount()
	{
		return rowCount;
	}

	private void SetRowCount(int value)
	{
		rowCount = value;
	}

	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new MarkerRecord3();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		MarkerRecord3 record = element as MarkerRecord3;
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
			// Index values above 100 go through WriteChunk, which can fail the read; lower ones
			// only get a zero byte.
			if (state.GetIndex() > 100)
			{
				if (!WriteChunk(state, record))
				{
					return false;
				}
			}
			else
			{
				WriteByte(0, record);
			}
			// Columns and rows come from two successive calls to the same header method, so the
			// call order sets which value is which.
			SetColumnCount(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			SetRowCount(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
			InitFloats(GetColumnCount() * GetRowCount(), null, record);
			// For example, 3 columns and 4 rows give 2 * 2 * 3 = 12.
			SetDecodedCount(2 * (GetColumnCount() - 1) * (GetRowCount() - 1));
			if ((record.GetDegree() & 1) != 0)
			{
				if (!ReadBlock(state, true, record))
				{
					return false;
				}
				ReadAttribute(state, record);
			}
			else
			{
				float[] values = state.GetHeader().__ne72e56a37e6939219efab4b5(GetVertexCount() * 3);
				InitFloats(GetVertexCount(), values, record);
			}
			// Bit 8 of the degree adds the base-class read after the point data; any exception
			// thrown on the way is turned into a false result.
			if ((record.GetDegree() & 8) != 0 && !base.ReadEntity(state, record))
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

	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		MarkerRecord3 record = element as MarkerRecord3;
		if (record == null)
		{
			return false;
		}
		// With an empty stack the record is not attached anywhere, but the base processing still
		// runs.
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().emlr().Add(record);
		}
		return base.ProcessEntity(state, record);
	}
}
