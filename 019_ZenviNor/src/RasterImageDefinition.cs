using System;
using System.Globalization;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents object.
/// </summary>
internal class RasterImageDefinition : CadEntityHandler2
{
	/// <summary>
	/// Read/Write object.
	/// </summary>
	private ZenviNor.FileFormats.Cad.CadObjects.CadRasterImageData rasterImage;

	/// <summary>
	/// Initializes a new instance of the <see cref="RasterImageDefinition"/> class.
	/// </summary>
	/// <param name="rasterImageDef">Instance of <see cref="CadRasterImageData"/>.</param>
	/// <param name="objType">Type of an object.</param>
	/// <param name="settings">Reading parameters.</param>
	public RasterImageDefinition(CadRasterImageData rasterImageDef, AcDbObjectType objType, DimensionData settings)
		: base(null, objType, settings)
	{
		this.SetRasterImage(rasterImageDef);
	}

	/// <summary>
	/// Gets object.
	/// </summary>
	protected CadRasterImageData GetRasterImage()
	{
		return this.rasterImage;
	}

	protected void SetRasterImage(CadRasterImageData rasterImageDef)
	{
		this.rasterImage = rasterImageDef;
	}

	/// <summary>
	/// Adds the object to the document's object table when enabled.
	/// </summary>
	/// <param name="acadVersion">Document.</param>
	public override void ReadCommonData(CadDocument2 acadVersion)
	{
		if (this.IsEnabled())
		{
			// The image object is added only while this handler is enabled.
			acadVersion.GetObjectTable().Add(this.GetRasterImage());
		}
	}

	public override void ReadBody()
	{
		var id = this.GetHandle2();
		// The handle is stored as an uppercase hex string, and ApplyObjectHandle parses it back
		// with HexNumber.
		this.GetRasterImage().ObjectHandle = id.ToString("X");

		this.ReadExtendedData(this.GetRasterImage().XdataContainer);
		this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		this.ReadInt(); // 280: 1 OR 0 / Phantom
		this.GetHelpReader().__nafba8b74e603200b51aadd67();

		if (this.HasExtendedData())
		{
			// HasExtendedData reads the whole record and always returns true, so the tail is
			// always read.
			this.ReadTail();
		}
	}

	public override void Process(BitWriter5 dwgwriter)
	{
		this.reader.WriteXData(this.GetRasterImage().XdataContainer);

		this.GetHelpWriter().__n05a56aa7f81a8afd4dcc3aaa(0);
		// The writer emits fixed zeros and a false flag here, not values taken from the image.
		this.reader.WriteInteger(0);

		this.GetHelpWriter().__n235b4e91d08112807962a08f(false);
		this.HasExtraData(dwgwriter);
	}

	public override bool HasExtendedData()
	{
		// The two ReadText calls run in this order: file name first, then file type.
		this.GetRasterImage().FileName = ReadText();
		this.GetRasterImage().FileType = ReadText();

		this.ReadInt(); //280: 1 OR 0 / Phantom

		this.ReadCount(); // 90: Class version
		this.ReadCount(); // 10,20,30: Insertion point
		this.ReadCount();
		this.ReadCount();
		this.ReadCount(); // 11,21,31: u-vector of a pixel
		this.ReadCount();
		this.ReadCount();
		this.ReadCount(); // 12,22,32: v-vector of a pixel

		this.ReadInt(); // 340: Hard reference to imagedef object
		this.ReadInt(); // 360: Hard reference to imagedef_reactor object
		this.ReadByteField(); // 70: Clipping boundary type (1=rectangular)

		this.ReadByteValue(); // is clip boundary?
		this.ReadByteValue();
		this.ReadByteValue();
		this.ReadByteValue();

		this.ReadCount(); // 73: Image display properties

		this.ReadDouble();
		this.ReadDouble();
		this.ReadDouble();
		this.ReadDouble();
		this.ReadDouble();
		this.ReadDouble();

		this.ReadCount();
		this.ReadBit();

		this.GetRasterImage().ImageSizeU = this.ReadCount(); // 13,23: Image size in pixels
		this.GetRasterImage().ImageSizeV = this.ReadCount();
		this.ReadCount();
		this.ReadCount();

		this.GetRasterImage().Resolution = this.ReadCount();

		// Image data runs from the current position up to the bit position given by bogi, turned
		// into bytes, less one.
		var len = (int)(this.GetColor().bogi() - this.position) / 8 - 1;
		this.GetRasterImage().ImageData = ByteConverter.ReadBytesFromBits(this.GetStream(), this.position, len);
		return true;
	}

	public override void ReadExtraData(EntityCollection dwgReader)
	{
	}

	protected override bool HasExtraData(BitWriter5 dwgwriter)
	{
		this.reader.WriteInteger(0);
		this.reader.WriteReal(this.GetRasterImage().ImageSizeU);
		this.reader.WriteReal(this.GetRasterImage().ImageSizeV);
		this.WriteText(this.GetRasterImage().FileName);
		
		this.reader.WriteFlag(false);
		
		this.reader.WriteByte((byte) this.GetRasterImage().ResolutionUnits);
		
		return true;
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string str)
	{
		WriteLabel(str);
	}

	public override void ApplyObjectHandle(CadOwnedObjectBase value)
	{
		// A handle that is not valid hex makes long.Parse throw before the image is replaced.
		this.SetHandle(long.Parse(value.ObjectHandle, NumberStyles.HexNumber));
		// The value must be a CadRasterImageData, otherwise the cast throws.
		this.SetRasterImage((CadRasterImageData) value);
	}

	public override CadOwnedObjectBase GetOwnerObject()
	{
		return this.GetRasterImage();
	}
}
