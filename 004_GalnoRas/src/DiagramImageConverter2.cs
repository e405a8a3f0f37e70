/*
 * Builds image save options in EMF format for a diagram. It copies the default font from the
 * converter's diagram load options into them when one is set.
 */
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class DiagramImageConverter2 : LoadConverterBase<Aspose.Diagram.Diagram, Aspose.Diagram.Saving.ImageSaveOptions>
{
    public override Aspose.Diagram.Saving.ImageSaveOptions ConvertItem(Aspose.Diagram.Diagram document, QuavaLioptions quavaLioptions)
    {
        Aspose.Diagram.Saving.ImageSaveOptions result = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Emf);
        // When SourceLoadOptions is null or of another type, a fresh DiagramLoadOptions is used
        // instead, so the font check below still runs without a null check.
        DiagramLoadOptions diagramLoadOptions = SourceLoadOptions as DiagramLoadOptions ?? new DiagramLoadOptions();
        if (!string.IsNullOrEmpty(diagramLoadOptions.DefaultFont))
        {
            result.DefaultFont = diagramLoadOptions.DefaultFont;
        }

        return result;
    }
}
