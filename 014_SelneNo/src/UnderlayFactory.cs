/*
 * Returns a new underlay object on each call, chosen by the entity type given at construction; any
 * other type throws ArgumentOutOfRangeException.
 */
using System;

[TagAttribute]
internal sealed class UnderlayFactory : IHasTransformer
{
    private DxfEntityType entityType;

    public UnderlayFactory(DxfEntityType entityType)
    {
        this.entityType = entityType;
    }

    public StyledElement GetTransformer()
    {
        switch (entityType)
        {
            case DxfEntityType.DGNUNDERLAY:
                return new DgnUnderlay();
            case DxfEntityType.DWFUNDERLAY:
                return new DwfUnderlayObject();
            case DxfEntityType.PDFUNDERLAY:
                return new UnderlayPdfOptions();
        }
        throw new ArgumentOutOfRangeException();
    }
}
