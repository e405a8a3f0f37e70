/*
 * Finds an IFC entity by its string id.
 */
using ZenviNor.FileFormats.Ifc;

internal interface IEntityLookup
{
	IIfcEntity FindEntity(string id);
}
