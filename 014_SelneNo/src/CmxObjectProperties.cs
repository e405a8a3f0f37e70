/*
 * Holds the attributes of a CMX object as a mutable bag of fields, each exposed through a Get/Set
 * pair with no validation, conversion or side effects. Setters store exactly the value handed in
 * and getters return it as is. A List passed to a setter or returned by a getter is the same
 * instance the object keeps, so changes made through it are seen by every later caller. Nothing is
 * set at construction. Until a setter runs, the string and List getters return null and GetOrder
 * and GetFlags return zero, so readers must handle values the loader never filled.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxObjectProperties
{
    private string name;
    private string text;
    /// <summary>
    /// Plain integer with no range check, so negative values and values repeated across objects are
    /// accepted alike.
    /// </summary>
    private int order;
    /// <summary>
    /// Stored as an opaque int; nothing here tests or combines individual bits.
    /// </summary>
    private int flags;
    private RectangleF bounds;

    /// <summary>
    /// Has the same element type as path but is a separate field; the two are set and read
    /// independently.
    /// </summary>
    private OneBasedArray<FontSettings> outline;

    private OneBasedArray<CmxColor> fillColor;

    private OneBasedArray<int[]> dashPattern;

    private OneBasedArray<TransformState2> lineStyle;

    private OneBasedArray<BytePair2> transform;

    private OneBasedArray<RecordEntry2> effect;

    private OneBasedArray<ShortPair> shadow;

    private OneBasedArray<CmxArrowSpec> arrowSpec;

    /// <summary>
    /// Each slot holds a whole list of images rather than one image, so a slot can hold an empty
    /// list or null whatever the state of the array itself.
    /// </summary>
    private OneBasedArray<List<CmxRasterImage>> bitmaps;

    /// <summary>
    /// Same shape as bitmaps but stored separately, so filling one leaves the other untouched.
    /// </summary>
    private OneBasedArray<List<CmxRasterImage>> previewImages;

    private OneBasedArray<CmxProcedure> procedure;

    /// <summary>
    /// Unlike bitmaps and previewImages, this is a flat list with no OneBasedArray around it.
    /// </summary>
    private List<CmxRasterImage> embeddedImages;

    private CmxParagraphStyle paragraphStyle;

    private TransformHolder mapping;

    private FontSettings path;

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public int GetOrder()
    {
        return this.order;
    }

    public void SetOrder(int value)
    {
        this.order = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    public OneBasedArray<FontSettings> GetOutline()
    {
        return this.outline;
    }

    public void SetOutline(OneBasedArray<FontSettings> value)
    {
        this.outline = value;
    }

    public OneBasedArray<CmxColor> GetFillColor()
    {
        return this.fillColor;
    }

    public void SetFillColor(OneBasedArray<CmxColor> value)
    {
        this.fillColor = value;
    }

    public OneBasedArray<int[]> GetDashPattern()
    {
        return this.dashPattern;
    }

    public void SetDashPattern(OneBasedArray<int[]> value)
    {
        this.dashPattern = value;
    }

    public OneBasedArray<TransformState2> GetLineStyle()
    {
        return this.lineStyle;
    }

    public void SetLineStyle(OneBasedArray<TransformState2> value)
    {
        this.lineStyle = value;
    }

    public OneBasedArray<BytePair2> GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(OneBasedArray<BytePair2> value)
    {
        this.transform = value;
    }

    public OneBasedArray<RecordEntry2> GetEffect()
    {
        return this.effect;
    }

    public void SetEffect(OneBasedArray<RecordEntry2> value)
    {
        this.effect = value;
    }

    public OneBasedArray<ShortPair> GetShadow()
    {
        return this.shadow;
    }

    public void SetShadow(OneBasedArray<ShortPair> value)
    {
        this.shadow = value;
    }

    public OneBasedArray<CmxArrowSpec> GetArrowSpec()
    {
        return this.arrowSpec;
    }

    public void SetArrowSpec(OneBasedArray<CmxArrowSpec> value)
    {
        this.arrowSpec = value;
    }

    public OneBasedArray<List<CmxRasterImage>> GetBitmaps()
    {
        return this.bitmaps;
    }

    public void SetBitmaps(OneBasedArray<List<CmxRasterImage>> value)
    {
        this.bitmaps = value;
    }

    public OneBasedArray<List<CmxRasterImage>> GetPreviewImages()
    {
        return this.previewImages;
    }

    public void SetPreviewImages(OneBasedArray<List<CmxRasterImage>> value)
    {
        this.previewImages = value;
    }

    public OneBasedArray<CmxProcedure> GetProcedure()
    {
        return this.procedure;
    }

    public void SetProcedure(OneBasedArray<CmxProcedure> value)
    {
        this.procedure = value;
    }

    public List<CmxRasterImage> GetEmbeddedImages()
    {
        return this.embeddedImages;
    }

    /// <summary>
    /// Keeps the caller's list instance rather than a copy, so later Add or Remove calls on that
    /// list show up through GetEmbeddedImages.
    /// </summary>
    public void SetEmbeddedImages(List<CmxRasterImage> value)
    {
        this.embeddedImages = value;
    }

    public CmxParagraphStyle GetParagraphStyle()
    {
        return this.paragraphStyle;
    }

    public void SetParagraphStyle(CmxParagraphStyle value)
    {
        this.paragraphStyle = value;
    }

    public TransformHolder GetMapping()
    {
        return this.mapping;
    }

    public void SetMapping(TransformHolder value)
    {
        this.mapping = value;
    }

    public FontSettings GetPath()
    {
        return this.path;
    }

    public void SetPath(FontSettings value)
    {
        this.path = value;
    }
}
