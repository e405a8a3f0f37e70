/*
 * Bundles a mesh element array with its metadata reader and builds one IgesDrawableBuilder from
 * both at construction. GetDrawableGrid forwards to that builder, and GetModel returns the reader.
 */
using ZenviNor.FileFormats.Iges.Drawables;

internal sealed class DrawableSet : IIgesDrawableSource2
{
    private IMetadataReader _model;
    private IMeshElement[] _elements;
    private IDrawableSource _source;

    public DrawableSet(IMeshElement[] elements, IMetadataReader model)
    {
        _model = model;
        _elements = elements;
        _source = new IgesDrawableBuilder(_elements, model);
    }

	[System.Runtime.CompilerServices.SpecialName]
    public IMetadataReader GetModel()
    {
        return _model;
    }

	public IIgesDrawable[][] GetDrawableGrid()
    {
        return _source.GetDrawables();
    }
}
