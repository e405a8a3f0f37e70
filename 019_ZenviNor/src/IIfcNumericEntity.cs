/*
 * IFC coordinate entity exposing X, Y, Z and W as doubles.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcNumericEntity : IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
    double GetX();
    double GetY();
    double GetZ();
    double GetW();
}
