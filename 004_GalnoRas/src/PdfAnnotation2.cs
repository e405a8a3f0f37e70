/*
 * Base for PDF annotations. WriteBody opens the annotation dictionary, writes /Type, /Subtype and
 * /Rect, and then lets the subclass add its own entries before closing the dictionary.
 */
using System;
using System.Drawing;

internal abstract class PdfAnnotation2 : PdfIndirectObject
{
    /// <summary>
    /// The Empty initializer is always replaced by the constructor's value.
    /// </summary>
    private readonly RectangleF _rect = RectangleF.Empty;
    private readonly AnnotationSubtype _subType;
    /// <summary>
    /// Stays -1 until SetPriority is called.
    /// </summary>
    private int _priority = -1;

    protected PdfAnnotation2(FormFieldContext context, RectangleF rect, AnnotationSubtype subType)
        : base(context)
    {
        _rect = rect;
        _subType = subType;
    }

    [MarkerAttribute2(true)]
    internal abstract void WriteContent(FontStream stream, StringKeyDictionary<PdfDestination> destinations);

    [MarkerAttribute2(true)]
    protected abstract void WriteContent(PdfWriter writer);

    /// <summary>
    /// The order matters: subclass entries must be written between BeginDictionaryObject and
    /// EndDictionaryObject, so WriteContent(writer) should add entries only and should not open or
    /// close the dictionary itself.
    /// </summary>
    protected override void WriteBody(PdfWriter writer)
    {
        writer.BeginDictionaryObject();
        writer.AddNameElement("/Type", "/Annot");
        writer.AddNameElement("/Subtype", SubtypeNames.GetAsString(GetSubtype()));
        writer.AddArrayElement("/Rect", GetBounds());
        WriteContent(writer);
        writer.EndDictionaryObject();
    }

    internal RectangleF GetBounds()
    {
        return _rect;
    }

    internal AnnotationSubtype GetSubtype()
    {
        return _subType;
    }

    internal int GetPriority()
    {
        return _priority;
    }

    internal void SetPriority(int priority)
    {
        _priority = priority;
    }
}
