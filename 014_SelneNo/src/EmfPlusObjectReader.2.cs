/*
 * Reads an EMF+ image-effect object from a record. It reads a GUID and a length-prefixed byte
 * buffer, then picks the effect reader by comparing the GUID's string form with a fixed set of
 * table strings. The chosen reader parses the buffer through its own in-memory reader. The parsed
 * effect is stored on a new serializable object, and that object replaces the caller's record.
 */
using System;
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Dtyp.CommonDataStructures;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusObjectReader : EmfPlusRecordSerializer
{
	public EmfPlusObjectReader()
	{
	}

	/// <summary>
	/// The record is passed by ref because on success it is replaced by the new
	/// EmfPlusSerializableObject built from it. The method returns true on every path that does not
	/// throw.
	/// </summary>
	public override bool ReadObject(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPlusSerializableObject Value = new EmfPlusSerializableObject(record);
		// The GUID takes 16 bytes, read as Int32, Int16, Int16 and Int64 in that order.
		Value.ObjectGuid = new GuidPacketRepresentation(reader.ReadInt32(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt64());
		Value.BufferSize = reader.ReadInt32();
		// Rejects negative sizes, and on seekable streams any size larger than the bytes left. For
		// example, BufferSize 20 with 12 bytes remaining throws. On non-seekable streams only the
		// sign is checked, and ReadBytes then returns a shorter array if the stream ends early.
		if (Value.BufferSize < 0 || (reader.BaseStream.CanSeek && Value.BufferSize > reader.BaseStream.Length - reader.BaseStream.Position))
		{
			throw new EmfException("Image effect buffer size is out of range: " + Value.BufferSize);
		}
		Value.Buffer = reader.ReadBytes(Value.BufferSize);
		EmfPlusObject EmfPlusObject = null;
		// Each effect reader parses only this copied buffer, so it cannot read past the effect
		// into the bytes that follow in the outer stream.
		using (BinaryReader effectReader = new BinaryReader(new MemoryStream(Value.Buffer)))
		{
			string guid = Value.ObjectGuid.ToString();
			if (guid == StringTable.GetString(1522683622))
			{
				EmfPlusObject = BlurEffectReader.ReadBlurEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522683573))
			{
				EmfPlusObject = BrightnessContrastReader.ReadBrightnessContrast(effectReader);
			}
			else if (guid == StringTable.GetString(1522683544))
			{
				EmfPlusObject = ColorBalanceReader.ReadColorBalance(effectReader);
			}
			else if (guid == StringTable.GetString(1522682223))
			{
				EmfPlusObject = ColorCurveEffectReader.ReadColorCurveEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522682162))
			{
				EmfPlusObject = EmfPlusColorLookupTableEffectReader.ReadColorLookupTableEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522682113))
			{
				EmfPlusObject = ColorMatrixEffectReader.ReadColorMatrixEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522682324))
			{
				EmfPlusObject = EmfPlusEffectReader.ReadHueSaturationLightness(effectReader);
			}
			else if (guid == StringTable.GetString(1522682299))
			{
				EmfPlusObject = LevelsEffectReader.ReadLevelsEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522682254))
			{
				EmfPlusObject = RedEyeEffectCodec.ReadRedEyeEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522681949))
			{
				EmfPlusObject = SharpenEffectReader.ReadSharpenEffect(effectReader);
			}
			else if (guid == StringTable.GetString(1522681888))
			{
				EmfPlusObject = TintEffectSerializer.ReadTintEffect(effectReader);
			}
			else
			{
				// A GUID that matches none of the table strings throws here, so no record is
				// replaced.
				throw new EmfException("FillPath record: Not supported Effect " + Value.ObjectGuid);
			}
			// This is a direct cast, so a reader result that is not an
			// EmfPlusImageEffectsObjectType throws InvalidCastException.
			Value.ImageEffect = (EmfPlusImageEffectsObjectType)EmfPlusObject;
		}
		record = Value;
		return true;
	}
}
