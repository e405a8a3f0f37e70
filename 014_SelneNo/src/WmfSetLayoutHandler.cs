/*
 * Reads and writes the body of a WMF SetLayout record: one 16-bit value holding the layout mode,
 * converted to and from EmfSetLayout.LayoutModeEnum. Both directions throw ArgumentException,
 * naming the handler and object types, when handed anything other than a WmfSetLayout.
 */
#nullable disable
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfSetLayoutHandler : WmfRecordHandler2 {
    public override void ReadData(
      WmfObject target,
      WmfReader actualRecord,
      WmfRecord record) {
        if (!(target is WmfSetLayout wmfSetLayout))
            throw new ArgumentException(this.GetType().Name + " is not supported for " + target.GetType().Name);
        wmfSetLayout.LayoutMode = (EmfSetLayout.LayoutModeEnum)actualRecord.ReadInt16();
    }

    public override void WriteData(WmfObject emfObject, BinaryStreamWriter binaryStreamWriter) {
        if (!(emfObject is WmfSetLayout wmfSetLayout))
            throw new ArgumentException(this.GetType().Name + " is not supported for " + emfObject.GetType().Name);
        binaryStreamWriter.WriteShort((short)wmfSetLayout.LayoutMode);
    }
}
