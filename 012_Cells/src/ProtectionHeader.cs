/*
 * Builds a binary record of type 416 from a ValidationRule when it is constructed.
 * initParameterData sizes Data at 54 bytes plus two per formula character and lets HeaderWriter4
 * fill the leading part. It then appends two 4-byte values, a mode byte, a 16-bit flag field, a
 * 16-byte Name, Posx, the difference Posy minus Posx, and finally the formula written by
 * BinaryCodec.
 */
using System;
using System.Text;

internal sealed class ProtectionHeader : RecordBase3
{
	[Tracked]
	private ValidationRule _parameterData;

	[Tracked]
	private Workbook _workbook;

	internal ProtectionHeader(ValidationRule parameterData, Workbook workbook)
	{
		this._parameterData = parameterData;
		this._workbook = workbook;
		this.RecordType = 416;
		this.initParameterData();
	}

	private void initParameterData()
	{
		int a;
		// A 10-character formula gives 54 + 20 = 74 bytes; a null formula gives 54.
		int num = a = 50 + 4 + ((this._parameterData.GetFormula() == null) ? 0 : (this._parameterData.GetFormula().Length * 2));
		this.Data = new byte[a];
		HeaderWriter4 parameterData = new HeaderWriter4(this._parameterData);
		// The returned offset is where the remaining fields start.
		int a2 = parameterData.Write(this.Data);
		Array.Copy(BitConverter.GetBytes(this._parameterData.MinRwFirst), 0, this.Data, a2, 4);
		a2 += 4;
		Array.Copy(BitConverter.GetBytes(this._parameterData.MinColFirst), 0, this.Data, a2, 4);
		a2 += 4;
		// ReferenceMode 0 stores 1 and any other value stores 2; advancing by two leaves the
		// following byte zero.
		this.Data[a2] = (byte)((this._parameterData.ReferenceMode == 0) ? 1 : 2);
		a2 += 2;
		int num2 = 0;
		if (this._parameterData.IsProm)
		{
			num2 |= 2;
		}
		if (this._parameterData.Promc)
		{
			num2 |= 128;
		}
		if (this._parameterData.Prompt)
		{
			num2 |= 256;
		}
		// Bit 2048 is always set; IsProm and Prompt together give 2 | 256 | 2048 = 2306, and only
		// its low two bytes are copied.
		num2 |= 2048;
		Array.Copy(BitConverter.GetBytes(num2), 0, this.Data, a2, 2);
		a2 += 2;
		// Name must hold at least 16 bytes, or Array.Copy throws.
		Array.Copy(this._parameterData.Name, 0, this.Data, a2, 16);
		a2 += 16;
		Array.Copy(BitConverter.GetBytes(this._parameterData.Posx), 0, this.Data, a2, 4);
		a2 += 4;
		// Stores Posy minus Posx rather than Posy itself; Posx 5 and Posy 12 give 7.
		Array.Copy(BitConverter.GetBytes(this._parameterData.Posy - this._parameterData.Posx), 0, this.Data, a2, 4);
		a2 += 4;
		BinaryCodec.WriteString(this.Data, a2, this._parameterData.GetFormula());
	}
}
