/// <summary>
/// Supplies a fresh IFC2X3 IfcAnnotationSymbolOccurrence entity on every GetEntity call.
/// </summary>
internal sealed class AnnotationSymbolOccurrenceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcAnnotationSymbolOccurrence2X3();
    }
}
