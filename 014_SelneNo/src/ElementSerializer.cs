/*
 * Maps a CompositeShape to and from named values. WriteElement always writes the fill mode and
 * writes each other property only when it is set. CreateElement reads each key back with the
 * matching TryGet call and leaves unset properties at their defaults. The key strings in the two
 * methods must stay paired, or a property is silently dropped on reading.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class ElementSerializer : ElementWriter2
{
    protected override string StringTypeName => StringDecoder.DecodeString(312808486);

    public override bool IsApplicable(SceneNode obj)
    {
        var container = obj as CompositeShape;
        return container != null;
    }

    protected override void WriteElement(SceneNode dsc, LazyPackageReader context)
    {
        // Relies on IsApplicable having accepted dsc, because any other SceneNode would make
        // container null here.
        var container = dsc as CompositeShape;
        context.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808509), (Enum)container.GetFillMode());

        if (container.RenderTransform != null)
            context.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808309), container.RenderTransform);

        if (container.GetBrush() != null)
            context.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513196), container.GetBrush());

        if (container.Clip != null)
            context.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513267), container.Clip);

        if (container.GetPen() != null)
            context.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513174), container.GetPen());

        if (container.GetHyperlink() != null)
            context.GetLazyReader().WriteObject(StringDecoder.DecodeString(312513158), container.GetHyperlink());

        if (container.GetOutline() != null)
            ElementHelper.WriteOutline(context, container.GetOutline());
    }

    protected override SceneNode CreateElement(ConfigReader sdc)
    {
        var result = new CompositeShape();
        TransformMatrix renderTransform;
        if (sdc.TryGetMatrix(StringDecoder.DecodeString(312808309), out renderTransform))
            result.SetRenderTransform(renderTransform);

        CompositeShape clip;
        if (sdc.TryGetImage(StringDecoder.DecodeString(312513267), out clip))
            result.SetClip(clip);

        Hyperlink2 hyperlink;
        if (sdc.TryGetBrush(StringDecoder.DecodeString(312513158), out hyperlink))
            result.SetHyperlink(hyperlink);

        StrokeStyle pen;
        if (sdc.TryGetPenSettings(StringDecoder.DecodeString(312513174), out pen))
            result.SetPen(pen);

        BrushDescriptor brush;
        if (sdc.TryGetStringFormat(StringDecoder.DecodeString(312513196), out brush))
            result.SetBrush(brush);

        // Alternate is the fallback value. SetFillMode is only called when the key is found, so a
        // missing key keeps whatever fill mode a new CompositeShape starts with.
        Enum fillMode = FillMode.Alternate;
        if (sdc.TryGetEnum(StringDecoder.DecodeString(312808509), ref fillMode))
            result.SetFillMode((FillMode)fillMode);

        // The outline is read and written through ElementHelper rather than under a single key.
        var outline = ElementHelper.ReadOutline(sdc);
        if (outline != null)
            result.SetOutline(outline);
        return result;
    }
}
