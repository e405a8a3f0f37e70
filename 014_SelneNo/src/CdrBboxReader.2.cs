/*
 * Fills a CdrBbox with four lengths read in X0, Y0, X1, Y1 order at the reader's bit depth; any
 * other object is skipped without reading.
 */
using System;

internal sealed class CdrBboxReader : RecordProcessorBase {	public CdrBboxReader() {
	}

	protected override void ProcessRecord(CdrBinaryReader a, CdrReader b, SelneNo.FileFormats.Cdr.Objects.CdrObject c, Int32 g) {
		if (!(c is SelneNo.FileFormats.Cdr.Objects.CdrBbox l))
			return;
		l.X0 = a.ReadLength(b.BitDepth);
		l.Y0 = a.ReadLength(b.BitDepth);
		l.X1 = a.ReadLength(b.BitDepth);
		l.Y1 = a.ReadLength(b.BitDepth);
	}
}
