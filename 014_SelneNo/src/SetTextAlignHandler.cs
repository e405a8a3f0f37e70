/*
 * Reads and writes the WMF set-text-align record: the alignment flags come from one 16-bit value,
 * followed by a reserved word only in longer records.
 */
using System;

using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetTextAlignHandler : WmfRecordHandler {
	public SetTextAlignHandler() {
	}

	public override void ProcessRecord(WmfObject record, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord rawRecord) {
		if (!(record is WmfSetTextAlign setTextAlign)) {
			throw new ArgumentException(GetType().Name + " object is not WmfSetTextAlign. Object type: " + record.GetType().Name);
		}

		setTextAlign.TextAlign = (SelneNo.FileFormats.Wmf.Consts.WmfTextAlignmentModeFlags)reader.ReadUInt16();

		// A record size above 4 means a second 16-bit word follows the alignment, so it is read
		// into Reserved; otherwise Reserved keeps its current value.
		if (rawRecord.Size > 4) {
			setTextAlign.Reserved = reader.ReadUInt16();
		}
	}

	public override void SelectObjectHandle(WmfObject record, WmfWriter writer) {
		if (!(record is WmfSetTextAlign setTextAlign)) {
			throw new ArgumentException(GetType().Name + " object is not WmfSetTextAlign. Object type: " + record.GetType().Name);
		}

		writer.cjgp((int)setTextAlign.TextAlign);
	}
}
