/*
 * Base for renderers that turn a source into a DrawingShape: Build returns an empty shape for a
 * null or empty source and otherwise hands off to BuildSingle or BuildMultiple by item count.
 * Helpers give a size scaled from the list style, a shape whose stroke comes from the style's
 * color, and that shape passed through an optional transformer.
 */
using System.Drawing;

internal abstract class ShapeRendererBase
{
	protected readonly mqb source;

	private readonly ListStyle style;

	private readonly ITransformer transformer;

	private readonly ConfigurationSource configuration;

	private DrawingShape cachedShape;

	protected ShapeRendererBase(mqb source, ListStyle style, ITransformer transformer, ConfigurationSource configuration)
	{
		this.source = source;
		this.style = style;
		this.transformer = transformer;
		this.configuration = configuration;
	}

	internal DrawingShape Build()
	{
		if (source == null || source.ceot() == 0)
		{
			return new DrawingShape();
		}
		if (source.ceot() == 1)
		{
			return BuildSingle();
		}
		return BuildMultiple();
	}

	protected abstract DrawingShape BuildSingle();

	protected abstract DrawingShape BuildMultiple();

	protected SizeF GetSize()
	{
		// When aipf is set the style's sizes are used as is; otherwise both sides are multiplied
		// by the source's ceor value.
		float factor = (style.aipf() ? 1f : source.ceor());
		float width = (float)qei.doln((float)style.aioy(), style.aipg(), configuration);
		float height = (float)qei.doln((float)style.aioz(), style.aiph(), configuration);
		if (style.aipf())
		{
			return new SizeF(width, height);
		}
		return new SizeF(width * factor, height * factor);
	}

	private static ColorValue GetEffectiveColor(ListStyle listStyle)
	{
		if (listStyle.aipc() == (jmp)2)
		{
			// In this mode the color is rebuilt with 127 as the extra first argument.
			return new ColorValue(127, listStyle.aipa());
		}
		return listStyle.aipa();
	}

	protected DrawingShape GetCachedResult()
	{
		// Built once and reused, so the transformer receives the same instance each time and later
		// style changes do not reach it.
		if (cachedShape == null)
		{
			cachedShape = new DrawingShape();
			cachedShape.SetStroke((AnchorResult)new ShadingEffect(GetEffectiveColor(style)));
		}
		return cachedShape;
	}

	protected ConfigurationSource GetUnitScale()
	{
		return configuration;
	}

	protected DrawingShape ApplyTransform()
	{
		if (transformer == null)
		{
			return GetCachedResult();
		}
		return transformer.Transform(GetCachedResult());
	}
}
