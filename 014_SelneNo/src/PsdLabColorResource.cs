/*
 * Holds a 20-byte resource block whose three stored shorts are read as a Lab color scaled by 100,
 * and converts that color to and from RGB through ColorConverter using the D50 white point. The
 * data constructor checks the size and parses the fields only when the short at offset 2 is 7;
 * otherwise the bytes stay as raw payload and the Lab getters and setters throw through
 * CheckForCreateMode. ReadFields writes the parsed fields back out in creation mode and otherwise
 * defers to the base class.
 */
using System;
using SelneNo;

internal sealed class PsdLabColorResource : ImageOptionsBase3
{
	private short _version;

	/// <summary>
	/// Holds lightness ×100 for GetLightness and SetLightness.
	/// </summary>
	private short _grid_horizontal;

	/// <summary>
	/// Holds the a component ×100 for GetChromaA and SetChromaA.
	/// </summary>
	private short _grid_vertical;

	/// <summary>
	/// Holds the b component ×100 for GetChromaB and SetChromaB.
	/// </summary>
	private short _guides_count;

	private short _reserved;

	/// <summary>
	/// True for a new block and for a parsed version-7 block; it gates the Lab accessors and
	/// decides how ReadFields writes.
	/// </summary>
	private bool _isCreationMode;

	/// <summary>
	/// A new block gets a 20-byte payload, version 7 and creation mode on, with the color fields
	/// starting at zero.
	/// </summary>
	public PsdLabColorResource()
	{
		this.Payload = new byte[20];
		this._version = 7;
		this._isCreationMode = true;
	}

	/// <summary>
	/// Layout read here: version at 2, L at 4, a at 6, b at 8, reserved at 10, Quality as int32 at
	/// 12, and IsEnabled as int32 at 16, where any nonzero value means true.
	/// </summary>
	public PsdLabColorResource(byte[] data)
	{
		if (data.Length != 20) throw new PsdFormatException2("Grid and guides block data have wrong size: " + this.GetType().ToString() + ". Must be 20 bytes.");

		this._isCreationMode = false;
		this.Payload = data;
		this._version = (short) BigEndianConverter.ReadBigEndianInt16(this.Payload, 2);
		// Creation mode stays off for any other version, so only the raw payload is kept.
		if (this._version != 7)
		{
			this.Payload = data;
		}
		else
		{
			this._grid_horizontal = (short) BigEndianConverter.ReadBigEndianInt16(this.Payload, 4);
			this._grid_vertical = (short) BigEndianConverter.ReadBigEndianInt16(this.Payload, 6);
			this._guides_count = (short) BigEndianConverter.ReadBigEndianInt16(this.Payload, 8);
			this._reserved = (short) BigEndianConverter.ReadBigEndianInt16(this.Payload, 10);
			this.Quality = BigEndianConverter.ReadBigEndianInt32(this.Payload, 12);
			this.IsEnabled = Convert.ToBoolean(BigEndianConverter.ReadBigEndianInt32(this.Payload, 16));
			this._isCreationMode = true;
		}
	}

	public short ColorSpaceId
	{
		get => this._version;
		private set => this._version = value;
	}

	public short GetLightness()
	{
		this.CheckForCreateMode();
		return this._grid_horizontal;
	}

	/// <summary>
	/// The accepted range 0 to 10000 is lightness 0 to 100 after the ×100 scaling.
	/// </summary>
	public void SetLightness(short value)
	{
		this.CheckForCreateMode();
		if (value < 0 || value > 10000) throw new PsdFormatException2("Grid horizontal and grid vertical values of Grid and Guide Information block can have values from 0 to 10000.");

		this._grid_horizontal = value;
	}

	public short GetChromaA()
	{
		this.CheckForCreateMode();
		return this._grid_vertical;
	}

	/// <summary>
	/// The range −12800 to 12700 is a of −128 to 127 after scaling; SetChromaB uses the same range
	/// for b.
	/// </summary>
	public void SetChromaA(short value)
	{
		this.CheckForCreateMode();
		if (value < -12800 || value > 12700) throw new PsdFormatException2("Grid horizontal and grid vertical values of Grid and Guide Information block can have values from -12800 to 12700.");

		this._grid_vertical = value;
	}

	public short GetChromaB()
	{
		this.CheckForCreateMode();
		return this._guides_count;
	}

	public void SetChromaB(short value)
	{
		this.CheckForCreateMode();
		if (value < -12800 || value > 12700) throw new PsdFormatException2("All values of horizontal and vertical guides elements of Grid and Guide Information block can have values from -12800 to 12700.");

		this._guides_count = value;
	}

	/// <summary>
	/// Fixed at 2 and written first by ReadFields; the setter always throws.
	/// </summary>
	public override short Level
	{
		get => 2;
		internal set => throw new NotImplementedException();
	}

	public override int GetVersion() => 1885890156;

	public override int GetReserved() => 4;

	public override int GetFlags() => 20;

	/// <summary>
	/// Divides each stored short by 100; stored 5000, 2000, −1000 become L 50, a 20, b −10 before
	/// the Lab to RGB conversion.
	/// </summary>
	public override Color GetColor()
	{
		ColorConverter.LabToPelvilia(this.GetLightness() / 100.0, this.GetChromaA() / 100.0, this.GetChromaB() / 100.0, out var x, out var y, out var z, WhitePoint.D50);
		ColorConverter.PelviliaToRgb(x, y, z, out var r, out var g, out var b, WhitePoint.D50);
		return Color.FromArgb(r, g, b);
	}

	/// <summary>
	/// Reverses GetColor and rounds to the nearest hundredth. It does not call CheckForCreateMode
	/// and applies no range check.
	/// </summary>
	public override void SetColor(Color color)
	{
		ColorConverter.RgbToPelvilia(color.R, color.G, color.B, out var x, out var y, out var z, WhitePoint.D50);
		ColorConverter.PelviliaToLab(x, y, z, out var lightness, out var chromaA, out var chromaB, WhitePoint.D50);
		this._grid_horizontal = (short) Math.Round(lightness * 100.0);
		this._grid_vertical = (short) Math.Round(chromaA * 100.0);
		this._guides_count = (short) Math.Round(chromaB * 100.0);
	}

	/// <summary>
	/// The start position is taken after the signature, so the padding covers Level, version, the
	/// three color shorts, reserved, the Quality int32 and IsEnabled written as a single byte.
	/// </summary>
	public override void ReadFields(StreamContainer writer, int reserved)
	{
		if (!this._isCreationMode)
		{
			base.ReadFields(writer, reserved);
			return;
		}

		this.WriteSignature(writer);
		long position = writer.Position;
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this.Level));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this._version));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this._grid_horizontal));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this._grid_vertical));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this._guides_count));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt16(this._reserved));
		writer.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Quality));
		var temp = new[] { Convert.ToByte(this.IsEnabled) };
		writer.Write(temp);
		Alignment.PadToAlignment(writer, position);
	}

	/// <summary>
	/// Throws NotImplementedException when the block was not parsed as version 7.
	/// </summary>
	private void CheckForCreateMode()
	{
		if (!this._isCreationMode) throw new NotImplementedException("Grid and Guide has no correct info to process without creation mode");
	}
}
