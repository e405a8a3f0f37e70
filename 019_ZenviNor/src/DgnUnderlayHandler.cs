/*
 * Converts DGN images into underlay entities. It names the entity type and extension, gets option
 * values by running a bounds provider over the image without drawing, and picks a scale from the
 * image's units.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.ImageOptions;

internal sealed class DgnUnderlayHandler : UnderlayConverter
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetUnderlayExtension()
    {
        return ResourceStrings2.GetString(-923309208);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.DGNUNDERLAY;
    }
    protected override ToleranceValue PrepareImage(Image image, ImageOptionsBase exportOptions)
    {
        // The cast throws unless the image is a DgnImage, and drawing is switched off before
        // Initialize runs.
        DgnBoundsProvider provider = new DgnBoundsProvider(((DgnImage)image), FillMode.None);
        provider.SetDrawingSuppressed(true);
        provider.Initialize(exportOptions, 1);
        return provider.GetOptions();
    }
    protected override float GetScale(Image image)
    {
        switch (image.UnitType)
        {
            case UnitType.Inch:
            case UnitType.MicroInch:
            case UnitType.Mil:
            case UnitType.Foot:
            case UnitType.Yard:
            case UnitType.Mile:
                {
                    // For example, Foot with an Inch sub-unit gives 12, Foot with a Custom
                    // sub-unit gives 1, and units outside this list give 1.
                    if (((DgnImage)image).SubUnitType != UnitType.Custom)
                    {
                        return 12;
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
        return 1;
    }
}
