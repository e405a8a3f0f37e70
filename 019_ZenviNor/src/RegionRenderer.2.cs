internal sealed partial class RegionRenderer : PixelSourceBase
{
    public RegionRenderer()
    {
        // The factory is given this renderer and is returned from __n6a0f9abca5ee65702a437fde as a
        // PixelCache2.
        this.baws = new PixelCacheFactory(this);
    }

    public override PixelCache2 __n6a0f9abca5ee65702a437fde() => (PixelCache2) this.baws;

    public override void RenderShape(
      DrawOperation operation,
      DrawContext context)
    {
        // Any operation that is not a ShapeOperation throws InvalidCastException here.
        ShapeOperation shape = (ShapeOperation) operation;
        this.dxsl(shape.cksi().dqzm(), shape.cksk().dqzm(), shape.cksg().bxde(), context);
    }

    internal override bool __n1fc09bceae8aad6f0c8ab190(
      DrawOperation operation,
      DrawContext context)
    {
        return !context.ejzz();
    }
}
