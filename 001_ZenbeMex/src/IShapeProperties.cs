/// <summary>
/// Declares getters for a fill, a line, an ILogSink, an IShadingOptions and a ShapeBase-to-Drawable
/// dictionary.
/// </summary>
internal interface IShapeProperties
{
    ShapeFill GetFill();

    ShapeLine GetLine();

    ILogSink GetEffects();

    IShadingOptions GetTransform();

    System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, Drawable> GetShapeMetadata();
}
