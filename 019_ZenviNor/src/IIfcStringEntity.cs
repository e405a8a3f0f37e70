/*
 * IFC entity exposing string values; TryGetNumber returns success and writes the number through
 * its out parameter.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

interface IIfcStringEntity : IEntityModel, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
{
    IfcCollection<string> GetStringValues();
    string GetStringValue();
    bool TryGetNumber(out double number);
}
