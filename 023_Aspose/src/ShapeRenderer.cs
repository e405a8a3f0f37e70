/*
 * Renders one tile by building a source object and handing it, with the requested region and lqm()
 * as sink, to RenderDispatcher.d. When the base flag O is set, the source covers the whole image
 * region (0, 0, u, g) and is a Te or Ie; otherwise it covers the requested region and is a ue or
 * Ye.
 */
using System;

[Category(CategoryKind.Serializable)]
internal sealed class ShapeRenderer : ft
{
	public ShapeRenderer(TiffDirectory format, int width, int height, DecodeOptions options) : base(format, width, height, options)
	{
	}

	[ConstructorMarker]
	protected ShapeRenderer()
	{
	}

	public override void RenderTile(ArrayReader reader, ImageRegion region, IRegionMapper mapper)
	{
		ImageRegion tileRegion = (((BufferWiper)this).O ? new ImageRegion(0, 0, this.u, this.g) : region);
		IStreamSizer sizer = (((BufferWiper)this).O ? (IStreamSizer)new Te(this, reader, mapper, tileRegion) : new ue(this, reader, mapper, region));
		((IDataSourceHolder)sizer).eEiFd(((BufferWiper)this).ax_.nbd());
		RenderDispatcher.d(region, (CoverageBase)sizer, (IFilterSink)this.lqm());
	}

	public override void RenderTile(ArrayReader reader, ImageRegion region, CallContext context, IProcessor processor)
	{
		ImageRegion tileRegion = (((BufferWiper)this).O ? new ImageRegion(0, 0, this.u, this.g) : region);
		// The using block disposes the context as soon as dispatch returns.
		using (ContextBase renderContext = (((BufferWiper)this).O ? (ContextBase)new Ie(this, reader, context, processor, tileRegion) : new Ye(this, reader, context, processor, tileRegion)))
		{
			RenderDispatcher.d(region, (CoverageBase)renderContext, (IFilterSink)this.lqm());
		}
	}
}
