/*
 * Picks the Aspose.Slides save format for a conversion target and may also change the presentation
 * it is given. If the current load options ask for hidden slides to be shown, every hidden slide
 * in the container is un-hidden in place first. The requested PresentationFileType is then looked
 * up in a twelve-entry table. Any type outside that table throws FileTypeNotSupportedException.
 */
using Aspose.Slides.Export;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

/// <summary>
/// Resolves the presentation save format for the requested conversion target
/// </summary>
internal sealed class PresentationSaveFormatResolver : LoadConverterBase<Aspose.Slides.Presentation, SaveFormat>
{
    public override SaveFormat ConvertItem(Aspose.Slides.Presentation container, QuavaLioptions quavaLioptions)
    {
        // Set slides visible property
        var options = CurrentLoadOptions is PresentationLoadOptions presentationLoadOptionsEx ? presentationLoadOptionsEx : new PresentationLoadOptions();
        // When the current load options are not PresentationLoadOptions, a new default instance
        // supplies the ShowHiddenSlides value. Slides are changed in place, so the caller's
        // presentation stays un-hidden afterwards.
        if (options.ShowHiddenSlides)
        {
            foreach (Aspose.Slides.ISlide slideEx in container.Slides)
            {
                if (slideEx.Hidden)
                {
                    // This line is reached only when Hidden is true, so the toggle always sets it
                    // to false.
                    slideEx.Hidden = !slideEx.Hidden;
                }
            }
        }

        // check the specified format
        var saveFormats = new Dictionary<PresentationFileType, SaveFormat>
        {
            [PresentationFileType.Pptx] = SaveFormat.Pptx,
            [PresentationFileType.Pps] = SaveFormat.Pps,
            [PresentationFileType.Ppt] = SaveFormat.Ppt,
            [PresentationFileType.Odp] = SaveFormat.Odp,
            [PresentationFileType.Otp] = SaveFormat.Otp,
            [PresentationFileType.Ppsx] = SaveFormat.Ppsx,
            [PresentationFileType.Potx] = SaveFormat.Potx,
            [PresentationFileType.Potm] = SaveFormat.Potm,
            [PresentationFileType.Ppsm] = SaveFormat.Ppsm,
            [PresentationFileType.Pptm] = SaveFormat.Pptm,
            [PresentationFileType.Fodp] = SaveFormat.Fodp,
            [PresentationFileType.Pot] = SaveFormat.Pot
        };

        // The cast throws if the convert options are not PresentationQuavaLioptions.
        var presentationQuavaLioptions = (PresentationQuavaLioptions)quavaLioptions;
        PresentationFileType key = presentationQuavaLioptions.Format;

        // The table is rebuilt on every call, and a key is read by the indexer only after
        // ContainsKey confirms it.
        if (saveFormats.ContainsKey(key))
        {
            return saveFormats[key];
        }
        // The exception carries the file type that has no mapping.
        throw new FileTypeNotSupportedException(key);
    }
}
