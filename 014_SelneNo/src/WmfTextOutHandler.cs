/*
 * Moves a WMF TextOut record body between the stream and a WmfTextOut. Reading takes a 16-bit
 * string length, then a CP1250 string of that length, then a point read in swapped order. The
 * extended byte that comes back from the string read is kept on the object. Writing emits the
 * stored length, the text as a null-terminated string and the point Y first. A non-TextOut object
 * throws ArgumentException.
 */
#nullable disable
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfTextOutHandler : WmfRecordHandler2 {
    public override void ReadData(
      WmfObject target,
      WmfReader actualRecord,
      WmfRecord record) {
        if (!(target is WmfTextOut wmfTextOut))
            throw new ArgumentException(this.GetType().Name + " is not supported for " + target.GetType().Name);
        wmfTextOut.StringLength = actualRecord.ReadInt16();
        byte argb32ExtendedByte;
        wmfTextOut.Text = actualRecord.ReadCp1250String(wmfTextOut.StringLength, out argb32ExtendedByte);
        wmfTextOut.ExtendedByte = argb32ExtendedByte;
        wmfTextOut.Point = actualRecord.ReadSwappedPoint();
    }

    public override void WriteData(WmfObject emfObject, BinaryStreamWriter binaryStreamWriter) {
        if (!(emfObject is WmfTextOut wmfTextOut))
            throw new ArgumentException(this.GetType().Name + " is not supported for " + emfObject.GetType().Name);
        binaryStreamWriter.WriteShort((short)wmfTextOut.StringLength);
        binaryStreamWriter.WriteNullTerminatedString(wmfTextOut.Text);
        binaryStreamWriter.WritePointYFirst(wmfTextOut.Point);
    }
}
