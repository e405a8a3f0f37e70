/*
 * Reads one 32-bit integer into a CdrSpnd record and copies it to the document's LastTextIndex.
 * Objects of any other type are left untouched.
 */
using System;
using SelneNo.FileFormats.Cdr.Objects;

internal class CdrTextIndexHandler : RecordProcessorBase {
	protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, Int32 size) {
		CdrSpnd spnd = cdrObject as CdrSpnd;
		if (spnd == null)
			return;

		spnd.Value = reader.ReadInt32();
		cdrReader.Document.LastTextIndex = spnd.Value;
	}
}
