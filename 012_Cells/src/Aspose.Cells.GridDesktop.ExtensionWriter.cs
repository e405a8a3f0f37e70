/*
 * Builds record 249 from either a formula or a pivot field: a two-byte data length, a two-byte
 * count, then the raw data bytes, all in the machine's byte order.
 */
using System;

sealed class ExtensionWriter : PayloadRecord
{
	internal ExtensionWriter(CellFormula formula)
	{
		base.SetKind(249);
		if (formula.admo != null)
		{
			// Size is the data length plus the four header bytes, e.g. 10 data bytes give 14; with
			// no data only the zeroed header remains.
			base.SetSize((short)(formula.admo.Length + 4));
		}
		else
		{
			base.SetSize(4);
		}
		this.payload = new byte[(int)base.GetSize()];
		if (formula.admo != null)
		{
			Array.Copy(BitConverter.GetBytes((ushort)formula.admo.Length), 0, this.payload, 0, 2);
		}
		if (formula.Tokens != null)
		{
			Array.Copy(BitConverter.GetBytes((ushort)formula.Tokens.Count), 0, this.payload, 2, 2);
		}
		if (formula.admo != null)
		{
			Array.Copy(formula.admo, 0, this.payload, 4, formula.admo.Length);
		}
	}
	internal ExtensionWriter(PivotField field)
	{
		base.SetKind(249);
		if (field.RawData != null)
		{
			base.SetSize((short)(field.RawData.Length + 4));
		}
		else
		{
			base.SetSize(4);
		}
		this.payload = new byte[(int)base.GetSize()];
		if (field.RawData != null)
		{
			Array.Copy(BitConverter.GetBytes((ushort)field.RawData.Length), 0, this.payload, 0, 2);
		}
		if (field.uri != null)
		{
			Array.Copy(BitConverter.GetBytes((ushort)field.uri.Count), 0, this.payload, 2, 2);
		}
		if (field.RawData != null)
		{
			Array.Copy(field.RawData, 0, this.payload, 4, field.RawData.Length);
		}
	}
}
