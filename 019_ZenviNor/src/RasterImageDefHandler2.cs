/*
 * Reads and writes a raster image definition in a fixed field order: handle and extended data,
 * reactor count, dictionary and storage flags, an integer, image size, file name, loaded bit,
 * resolution units and default pixel size. ReadText and WriteText route text through plain
 * strings. The tail seeks to the owner handle first, and field writing resets the handle base
 * first.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RasterImageDefHandler2 : RasterImageDefinitionObject {
	
	public override void ReadBody() {
		ClearBuffer();
		CadRasterImageDef definition = GetRasterImageDef();
		long handle = GetHandle2();
		definition.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(GetRasterImageDef().XdataContainer);
		GetRasterImageDef().Numreactors = ReadInt();
		GetHelpReader().ReadXDictionaryFlag();
		GetRasterImageDef().StorageFlag = GetHelpReader().ReadStorageFlag();
		// This integer only advances the stream; its value is discarded.
		ReadInt();
		var size = new Cad2DPoint();
		ReadPoint2DInto(size);
		GetRasterImageDef().ImageSizeU = size.X;
		GetRasterImageDef().ImageSizeV = size.Y;
		GetRasterImageDef().FileName = ReadText();
		GetRasterImageDef().IsLoaded = ReadBit();
		GetRasterImageDef().ResolutionUnits = ReadByteValue();
		var pixelSize = new Cad2DPoint();
		ReadPoint2DInto(pixelSize);
		GetRasterImageDef().DefaultSize1PixelU = pixelSize.X;
		GetRasterImageDef().DefaultSize1PixelV = pixelSize.Y;
		ReadTail();
	}
	
	
	public override void Process(BitWriter5 writer) {
		StartNewBuffer();
		reader.WriteXData(GetRasterImageDef().XdataContainer);
		// Zero goes where ReadBody reads Numreactors, whatever the object holds.
		reader.WriteInteger(0);
		GetHelpWriter().WriteXDictionaryFlag(false);
		reader.WriteInteger(0);
		reader.WriteReal(GetRasterImageDef().ImageSizeU);
		reader.WriteReal(GetRasterImageDef().ImageSizeV);
		WriteText(GetRasterImageDef().FileName);
		// The loaded bit is written as false whatever IsLoaded holds.
		reader.WriteFlag(false);
		// The cast keeps only the low byte of ResolutionUnits.
		reader.WriteByte((byte)GetRasterImageDef().ResolutionUnits);
		// A null pixel size is written as 0.
		reader.WriteReal(GetRasterImageDef().DefaultSize1PixelU.GetValueOrDefault());
		reader.WriteReal(GetRasterImageDef().DefaultSize1PixelV.GetValueOrDefault());
		CommitBuffer();
	}
	
	
	internal override string ReadText() {
		return ReadString();
	}
	
	
	internal override void WriteText(string text) {
		WriteString(text);
	}
	
	
	protected override void ReadTail() {
		SeekToOwnerHandle();
		base.ReadTail();
	}
	
	
	protected override void WriteFields(BitWriter5 writer) {
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
