/*
 * Records how a presentation was loaded, as an Aspose.Slides LoadFormat plus a template flag, and
 * converts that format to other forms. Both values are set only in the constructor through private
 * setters, so an instance never changes. ToSaveFormat, ToPresentationFormat and GetMimeType each
 * switch on the same format, but they handle unlisted formats differently: the first throws, the
 * second returns Unknown and the third falls back to the legacy PowerPoint MIME type.
 */
using Aspose.Slides;
using GalnoRas.Metadata.Formats.Document;
using System;

internal sealed class PresentationLoadInfo
{
    private LoadFormat loadFormat;
    private bool isTemplate;

    public PresentationLoadInfo(LoadFormat format, bool isTemplate)
    {
        this.SetLoadFormat(format);
        this.SetIsTemplate(isTemplate);
    }

    public LoadFormat GetLoadFormat()
    {
        return this.loadFormat;
    }

    private void SetLoadFormat(LoadFormat value)
    {
        this.loadFormat = value;
    }

    public bool IsTemplate()
    {
        return this.isTemplate;
    }

    private void SetIsTemplate(bool value)
    {
        this.isTemplate = value;
    }

    /// <summary>
    /// Each of the nine listed formats maps to the SaveFormat member of the same name. Saving in
    /// the format a file was loaded from therefore needs one of them.
    /// </summary>
    public Aspose.Slides.Export.SaveFormat ToSaveFormat()
    {
        switch (this.GetLoadFormat())
        {
            case LoadFormat.Pptx:
                return Aspose.Slides.Export.SaveFormat.Pptx;

            case LoadFormat.Ppt:
                return Aspose.Slides.Export.SaveFormat.Ppt;
                
            case LoadFormat.Pptm:
                return Aspose.Slides.Export.SaveFormat.Pptm;

            case LoadFormat.Pps:
                return Aspose.Slides.Export.SaveFormat.Pps;
                
            case LoadFormat.Potx:
                return Aspose.Slides.Export.SaveFormat.Potx;

            case LoadFormat.Ppsx:
                return Aspose.Slides.Export.SaveFormat.Ppsx;
                
            case LoadFormat.Potm:
                return Aspose.Slides.Export.SaveFormat.Potm;

            case LoadFormat.Ppsm:
                return Aspose.Slides.Export.SaveFormat.Ppsm;

            case LoadFormat.Pot:
                return Aspose.Slides.Export.SaveFormat.Pot;

            default:
                // Any other format, such as an unknown or non-PowerPoint one, cannot be saved back
                // and throws here.
                throw new InvalidOperationException();
        }
    }

    public PresentationFormat ToPresentationFormat()
    {
        switch (this.GetLoadFormat())
        {
            case LoadFormat.Ppt:
                return PresentationFormat.Ppt;

            case LoadFormat.Pptx:
                return PresentationFormat.Pptx;

            case LoadFormat.Potx:
                return PresentationFormat.Potx;

            case LoadFormat.Pptm:
                return PresentationFormat.Pptm;

            case LoadFormat.Potm:
                return PresentationFormat.Potm;

            case LoadFormat.Pps:
                return PresentationFormat.Pps;

            case LoadFormat.Ppsx:
                return PresentationFormat.Ppsx;

            case LoadFormat.Ppsm:
                return PresentationFormat.Ppsm;

            case LoadFormat.Pot:
                return PresentationFormat.Pot;

            // Unlike ToSaveFormat, this returns Unknown for any other format instead of throwing.
            default:
                return PresentationFormat.Unknown;
        }
    }

    public string GetMimeType()
    {
        // Only Ppsx and Pptx get Open XML types. Ppt, Pps and every other format, including Pptm,
        // Potx and the other macro and template formats, report the legacy
        // "application/vnd.ms-powerpoint" type.
        switch (this.GetLoadFormat())
        {
            case LoadFormat.Ppt:
                return "application/vnd.ms-powerpoint";

            case LoadFormat.Ppsx:
                return "application/vnd.openxmlformats-officedocument.presentationml.slideshow";

            case LoadFormat.Pps:
                return "application/vnd.ms-powerpoint";

            case LoadFormat.Pptx:
                return "application/vnd.openxmlformats-officedocument.presentationml.presentation";

            default:
                return "application/vnd.ms-powerpoint";
        }
    }
}
