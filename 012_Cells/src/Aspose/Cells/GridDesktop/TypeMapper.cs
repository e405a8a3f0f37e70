/*
 * Builds a record of kind 433 whose payload packs a formula cell: a kind byte, an argument wire
 * code, two 16-bit lengths, a 6-byte header area, the cell data and, for some cells, extra data.
 * BuildFrame computes the record size first and then fills the payload in that order.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal sealed class TypeMapper : PayloadRecord
{
	internal TypeMapper()
	{
		SetKind(433);
	}

	internal void BuildFrame(FormulaCell3 formulaCell)
	{
		Cell4 cell = formulaCell.Source;
		// The size starts at 6 fixed bytes plus either the header or 6 empty bytes. For example,
		// no header, 10 data bytes and no extra give 12 + 8 = 20.
		int size = ((formulaCell.Header == null) ? 12 : (formulaCell.Header.GetSize() + 6));
		CellKind7 cellKind = cell.arpu;
		ArgumentKind argumentKind = cell.arpt;
		byte[] data = null;
		// Data supplied on formulaCell overrides the cell's own data and forces kind brim, which
		// in turn forces argument kind brct (wire code 0).
		if (formulaCell.Data != null)
		{
			cellKind = CellKind7.brim;
			data = formulaCell.Data;
		}
		else
		{
			data = cell.arqm();
		}
		if (cellKind == CellKind7.brim)
		{
			argumentKind = ArgumentKind.brct;
		}
		// The first two bytes of data, and of the extra data below, are skipped in both the sizes
		// and the copies.
		size += data.Length - 2;
		int dataLength = data.Length - 2;
		int extraLength = 0;
		if (cellKind == CellKind7.ascr && cell.arqo() != null && (argumentKind == ArgumentKind.brcs || argumentKind == ArgumentKind.brdk))
		{
			size += cell.arqo().Length - 2;
			extraLength = cell.arqo().Length - 2;
		}
		SetSize((short)size);
		payload = new byte[GetSize()];
		int offset = 0;
		// A cell kind other than ascr or brim leaves byte 0 as 0.
		switch (cellKind)
		{
		case CellKind7.ascr:
			payload[offset] = 1;
			break;
		case CellKind7.brim:
			payload[offset] = 2;
			break;
		}
		payload[offset + 1] = ToWireCode(argumentKind);
		offset += 2;
		Array.Copy(BitConverter.GetBytes((short)dataLength), 0, payload, offset, 2);
		Array.Copy(BitConverter.GetBytes((short)extraLength), 0, payload, offset + 2, 2);
		offset += 4;
		if (formulaCell.Header != null)
		{
			Array.Copy(formulaCell.Header.GetPayload(), 0, payload, offset, formulaCell.Header.GetSize());
			offset += formulaCell.Header.GetSize();
		}
		else
		{
			offset += 6;
		}
		Array.Copy(data, 2, payload, offset, data.Length - 2);
		offset += data.Length - 2;
		if (cellKind == CellKind7.ascr && cell.arqo() != null && (argumentKind == ArgumentKind.brcs || argumentKind == ArgumentKind.brdk))
		{
			byte[] extra = cell.arqo();
			Array.Copy(extra, 2, payload, offset, extra.Length - 2);
			offset += extra.Length - 2;
		}
	}

	/// <summary>
	/// Argument kinds not listed map to 0, the same as brct.
	/// </summary>
	internal static byte ToWireCode(ArgumentKind kind)
	{
		switch (kind)
		{
		case ArgumentKind.brdk:
			return 1;
		case ArgumentKind.brcs:
			return 2;
		case ArgumentKind.brda:
			return 3;
		case ArgumentKind.brdb:
			return 4;
		case ArgumentKind.brdc:
			return 5;
		case ArgumentKind.brdd:
			return 6;
		case ArgumentKind.brde:
			return 7;
		case ArgumentKind.brdf:
			return 8;
		case ArgumentKind.brct:
		default:
			return 0;
		}
	}
}
