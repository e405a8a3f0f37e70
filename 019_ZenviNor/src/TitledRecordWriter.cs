/*
 * Writes a settings record in this order: base fields, a 192-byte UTF-16 name block, six fixed
 * fields, a metrics block and the rank.
 */
using System;
using System.IO;
using System.Text;
internal sealed class TitledRecordWriter : CollectionWriterBase {
	internal override void WriteBinary(System.IO.BinaryWriter writer, RecordBase7 record) {
		SettingsSnapshot settings = (SettingsSnapshot)(System.Object)record;
		(new RecordSerializer()).WriteBinary(writer, settings);
		// The primary name starts at byte 0 and the secondary at byte 128, two bytes per
		// character. Untouched bytes stay zero, so a secondary name of up to 32 characters fits.
		System.Byte[] names = new System.Byte[192];
		System.Text.Encoding.Unicode.GetBytes(settings.GetPrimaryName(), 0, settings.GetPrimaryName().Length, names, 0);
		System.Text.Encoding.Unicode.GetBytes(settings.GetSecondaryName(), 0, settings.GetSecondaryName().Length, names, 128);
		writer.Write(names);
		writer.Write(settings.GetWidthUnits());
		writer.Write(settings.GetHeightUnits());
		writer.Write(settings.GetDepthUnits());
		writer.Write(settings.GetReservedA());
		writer.Write(settings.GetOffsetX());
		writer.Write(settings.GetReservedC());
		(new MetricsSerializer()).WriteBinary(writer, settings.GetPayload());
		writer.Write(settings.GetRank());
	}
}
