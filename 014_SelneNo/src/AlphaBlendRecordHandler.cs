/*
 * Decodes and re-encodes an EMF alpha-blend record. Read replaces the generic record with an
 * EmfAlphaBlend, reading the fields in one fixed order. It then passes the bitmap offsets and
 * sizes to WmfDibRecord to load the source bitmap. Write emits the same fields in the same order,
 * and WmfDibRecord works out where the bitmap will land before writing it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class AlphaBlendRecordHandler : EmfRecordHandler2
{
    public override bool Read(ref EmfRecord a, BinaryReader b, EmfPlusObjectState c)
    {
        // The record type and size, two Int32s or 8 bytes, were already consumed. Stepping back 8
        // gives the record start, which is where the bitmap offsets are measured from.
        long position = b.BaseStream.Position - 8L;
        EmfAlphaBlend emfAlphaBlend = new EmfAlphaBlend(a);
        emfAlphaBlend.Bounds = RectangleSerializer.ReadRectangle(b);
        emfAlphaBlend.XDest = b.ReadInt32();
        emfAlphaBlend.YDest = b.ReadInt32();
        emfAlphaBlend.CxDest = b.ReadInt32();
        emfAlphaBlend.CyDest = b.ReadInt32();
        emfAlphaBlend.BlendFunction = new EmfBlendFunction(b.ReadInt32());
        emfAlphaBlend.XSrc = b.ReadInt32();
        emfAlphaBlend.YSrc = b.ReadInt32();
        emfAlphaBlend.XformSr = MatrixSerializer.ReadMatrix(b);
        emfAlphaBlend.BkSrcArgb32Color = RgbColorSerializer.ReadRgb(b);
        emfAlphaBlend.UsageSrc = (EmfDibColors)b.ReadInt32();
        // These four values are not stored on the record. They only tell WmfDibRecord where the
        // bitmap header and bits sit and how large they are.
        int num1 = b.ReadInt32();
        int num2 = b.ReadInt32();
        int num3 = b.ReadInt32();
        int num4 = b.ReadInt32();
        emfAlphaBlend.CxSrc = b.ReadInt32();
        emfAlphaBlend.CySrc = b.ReadInt32();
        WmfDeviceIndependentBitmap sourceBitmap = new WmfDibRecord(position, emfAlphaBlend.Size, num1, num2, num3, num4, (WmfColorUsageEnum)emfAlphaBlend.UsageSrc).ReadBitmap(b);
        emfAlphaBlend.SourceBitmap = sourceBitmap;
        a = emfAlphaBlend;
        return true;
    }

    public override void Write(EmfRecord a, BinaryWriter b, RecordWriteContext c)
    {
        EmfAlphaBlend emfAlphaBlend = a as EmfAlphaBlend;
        RectangleSerializer.WriteRectangle(b, emfAlphaBlend.Bounds);
        b.Write(emfAlphaBlend.XDest);
        b.Write(emfAlphaBlend.YDest);
        b.Write(emfAlphaBlend.CxDest);
        b.Write(emfAlphaBlend.CyDest);
        b.Write(emfAlphaBlend.BlendFunction.ToInt());
        b.Write(emfAlphaBlend.XSrc);
        b.Write(emfAlphaBlend.YSrc);
        MatrixSerializer.WriteMatrix(b, emfAlphaBlend.XformSr);
        b.Write(emfAlphaBlend.BkSrcArgb32Color);
        b.Write((int)emfAlphaBlend.UsageSrc);
        // Adds 8 for the record type and size, which this method does not write, and 24 for the
        // six Int32s still to come: the four layout values, CxSrc and CySrc.
        int num1 = 8 + (int)b.BaseStream.Position + 24;
        int x;
        int y;
        int cx;
        int cy;
        WmfDibRecord.ComputeLayout(num1, emfAlphaBlend.SourceBitmap, out x, out y, out cx, out cy);
        b.Write(x);
        b.Write(y);
        b.Write(cx);
        b.Write(cy);
        b.Write(emfAlphaBlend.CxSrc);
        b.Write(emfAlphaBlend.CySrc);
        WmfDibRecord.WriteBitmap(b, emfAlphaBlend.SourceBitmap, x, cx);
    }
}
