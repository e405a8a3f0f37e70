/*
 * Builds an entity model, names it from the version's text minus its first three characters, then
 * has that version's factory populate it with the given entities.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcSchemaFactory
{
    internal IIfcEntityCollection CreateSchema(IfcVersion version, ICadDocument[] entities)
    {
        IIfcEntityCollection ifc = new EntityModel();
        ifc.SetDefaultName(version.ToString().Substring(3));
        EntityFactoryProvider.GetFactory(version).Populate(ifc, entities);
        return ifc;
    }
}
