/*
 * Holds the state gathered while reading one CMX document: name, description, pixel size, bounds,
 * a set of CmxReference-wrapped style and spec values, image lists, a paragraph style, a layer and
 * a shape. It does no parsing or checking itself. Each field is written only through its Set
 * method and read back unchanged through its Get method, so a parser stores values as it meets
 * them and later stages read them back. The constructor sets nothing, so reference fields stay
 * null and numeric fields zero until their setter is called.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

using Color = SelneNo.Color;
using Point = SelneNo.Point;
using RectangleF = SelneNo.RectangleF;

#nullable enable

/// <summary>
/// Sealed and free of logic, so every rule about which values belong together lives in the code
/// that calls these accessors.
/// </summary>
internal sealed class CmxParseContext
{
    private string name;

    private string description;

    private int width;

    private int height;

    private SelneNo.RectangleF bounds;

    /// <summary>
    /// Typed as a reference to FontSettings, the same type as shape, so go by the type rather than
    /// the field name when wiring values in.
    /// </summary>
    private CmxReference<FontSettings> outline;

    private CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor> color;

    private CmxReference<int[]> dashPattern;

    /// <summary>
    /// Named text, but it holds a TransformState reference.
    /// </summary>
    private CmxReference<TransformState> text;

    private CmxReference<BytePair4> font;

    private CmxReference<HeaderWords> paragraph;

    private CmxReference<UShortPair> strokes;

    private CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxArrowSpec> arrowSpec;

    /// <summary>
    /// rasterImages and embeddedImages share one type, so the compiler will not catch passing one
    /// where the other is meant.
    /// </summary>
    private CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> rasterImages;

    private CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> embeddedImages;

    private CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure> procedure;

    /// <summary>
    /// Unlike the two lists above, images is a plain list with no CmxReference wrapper.
    /// </summary>
    private System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage> images;

    private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxParagraphStyle paragraphStyle;

    private TransformHolder layer;

    private FontSettings shape;

    public CmxParseContext()
    {
    }

    /// <summary>
    /// Returns null until SetName has been called, even though the field is declared non-nullable.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    
    public string GetDescription()
    {
        return description;
    }

    
    public void SetDescription(string value)
    {
        description = value;
    }

    
    /// <summary>
    /// Width and height are plain ints with no range check, so zero or negative values are kept as
    /// given.
    /// </summary>
    public int GetWidth()
    {
        return width;
    }

    
    public void SetWidth(int value)
    {
        width = value;
    }

    
    public int GetHeight()
    {
        return height;
    }

    
    public void SetHeight(int value)
    {
        height = value;
    }

    
    public SelneNo.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(SelneNo.RectangleF value)
    {
        bounds = value;
    }

    
    public CmxReference<FontSettings> GetOutline()
    {
        return outline;
    }

    
    public void SetOutline(CmxReference<FontSettings> value)
    {
        outline = value;
    }

    
    public CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor> GetColor()
    {
        return color;
    }

    
    public void SetColor(CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor> value)
    {
        color = value;
    }

    
    public CmxReference<int[]> GetDashPattern()
    {
        return dashPattern;
    }

    
    public void SetDashPattern(CmxReference<int[]> value)
    {
        dashPattern = value;
    }

    
    public CmxReference<TransformState> GetText()
    {
        return text;
    }

    public void SetText(CmxReference<TransformState> value)
    {
        text = value;
    }

    
    public CmxReference<BytePair4> GetFont()
    {
        return font;
    }

    
    public void SetFont(CmxReference<BytePair4> value)
    {
        font = value;
    }

    
    public CmxReference<HeaderWords> GetParagraph()
    {
        return paragraph;
    }

    
    public void SetParagraph(CmxReference<HeaderWords> value)
    {
        paragraph = value;
    }

    
    public CmxReference<UShortPair> GetStrokes()
    {
        return strokes;
    }

    public void SetStrokes(CmxReference<UShortPair> value)
    {
        strokes = value;
    }

    
    public CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxArrowSpec> GetArrowSpec()
    {
        return arrowSpec;
    }

    
    public void SetArrowSpec(CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxArrowSpec> value)
    {
        arrowSpec = value;
    }

    
    public CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> GetRasterImages()
    {
        return rasterImages;
    }

    
    public void SetRasterImages(CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> value)
    {
        rasterImages = value;
    }

    
    public CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> GetEmbeddedImages()
    {
        return embeddedImages;
    }

    
    public void SetEmbeddedImages(CmxReference<System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage>> value)
    {
        embeddedImages = value;
    }

    
    public CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure> GetProcedure()
    {
        return procedure;
    }

    
    public void SetProcedure(CmxReference<SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure> value)
    {
        procedure = value;
    }

    
    /// <summary>
    /// Returns the stored list itself, so adding or removing items through the result changes what
    /// later callers of GetImages see.
    /// </summary>
    public System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage> GetImages()
    {
        return images;
    }

    
    /// <summary>
    /// Keeps the caller's list instance rather than a copy, so later changes to that list show up
    /// here.
    /// </summary>
    public void SetImages(System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage> value)
    {
        images = value;
    }

    
    public SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxParagraphStyle GetParagraphStyle()
    {
        return paragraphStyle;
    }

    
    public void SetParagraphStyle(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxParagraphStyle value)
    {
        paragraphStyle = value;
    }

    
    public TransformHolder GetLayer()
    {
        return layer;
    }

    
    public void SetLayer(TransformHolder value)
    {
        layer = value;
    }

    
    public FontSettings GetShape()
    {
        return shape;
    }

    
    public void SetShape(FontSettings value)
    {
        shape = value;
    }
}
