/*
 * Base transform whose subclasses supply WriteTo and Transform. ApplyBorders hands a shape's fill
 * sources back to this object through their arml callback. TransformPair rewrites a node's two
 * colours with Transform. ConvertBytes runs WriteTo over a BlockNode built from the input bytes.
 */
using System;
internal abstract class BinaryWriterBase : IPayloadTransform
{
    public abstract void WriteTo(BlockNode data);
    public abstract ColorValue2 Transform(ColorValue2 color);
    public void ApplyBorders(DrawingShape shape)
    {
        if (shape.dbyc() != null)
        {
            ApplyFill(shape.dbyc().ceee());
        }
        if (shape.dbyd() != null)
        {
            ApplyFill(shape.dbyd());
        }
    }

    private void ApplyFill(FillSource2 attr)
    {
        if (attr == null)
        {
            return;
        }
        attr.arml(this);
    }

    public void TransformPair(ShapeNode2 trec)
    {
        trec.ebpl(Transform(trec.ebpn()));
        trec.ebpm(Transform(trec.ebpo()));
    }

    public byte[] ConvertBytes(byte[] val)
    {
        // Any exception while wrapping, writing or reading back is caught and answered with
        // ImageCodecHelper.LoadProfileBytes(), so callers always receive bytes.
        try
        {
            using (BlockNode dv = new BlockNode(val))
            {
                WriteTo(dv);
                dv.dzqg();
                return dv.dzqh();
            }
        }
        catch (Exception)
        {
            return ImageCodecHelper.LoadProfileBytes();
        }
    }
}
