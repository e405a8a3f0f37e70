/*
 * Maps the ObjectType given at construction to a new builder on each GetBuilder call. DGN, DWF,
 * PDF and underlay definitions each get their own type, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

[Tag]
internal sealed class DefinitionFactory : IBuilderProvider
{
    private ObjectType objectType;

    public DefinitionFactory(ObjectType a)
    {
        objectType = a;
    }

    public EntityWithChildren GetBuilder()
    {
        switch (objectType)
        {
            case ObjectType.DGNDEFINITION:
                return new DgnDefinition();
            case ObjectType.DWFDEFINITION:
                return new DwfDefinition();
            case ObjectType.PDFDEFINITION:
                return new PdfTypeDefinition();
            case ObjectType.UNDERLAYDEFINITION:
                return new UnderlayConfig();
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
