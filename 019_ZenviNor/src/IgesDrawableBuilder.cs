/*
 * Turns IGES entities into groups of drawables in three steps, whose result is stored after the
 * first call. A filter picks entities using a document source built from the reader. A merger
 * combines that selection with the full entity list. A transformer then builds the drawable arrays
 * from it, together with a property resolver and options.
 */
using ZenviNor.FileFormats.Iges.Drawables;

internal sealed class IgesDrawableBuilder : IDrawableSource
{
	private IFilter filter;

	private IArrayMerger merger;

	private DrawableBase2 drawableBase;

	private ContextOptions options;

	private IDrawableBuilder builder;

	private ISourceProvider sourceProvider;

	private IMeshElement[] entities;

	private IMeshElement[] filtered;

	private IIgesDrawable[][] drawables;

	public IgesDrawableBuilder(IMeshElement[] entities, IMetadataReader reader)
	{
		this.entities = entities;
		filter = new EntityFilter();
		merger = new ChildRelationAssigner();
		drawableBase = new DrawablePropertyResolver();
		options = new ije();
		builder = new DrawableTransformer();
		sourceProvider = new DocumentFactory(reader);
	}

	public IIgesDrawable[][] GetDrawables()
	{
		if (drawables == null)
		{
			filtered = filter.Filter(entities, sourceProvider);
			filtered = merger.Merge(filtered, entities);
			drawables = builder.BuildDrawables(filtered, drawableBase, options, sourceProvider);
		}
		return drawables;
	}
}
