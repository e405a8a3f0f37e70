/// <summary>
/// IFC entity that is a geometric representation item.
/// </summary>
interface IGeometricItem : ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
}

/// <summary>
/// IFC geometric item that is a curve.
/// </summary>
interface ICurve : IGeometricItem
{
}

/// <summary>
/// IFC curve made of parts (bounded, composite, poly- and spline curves).
/// </summary>
interface ICurveEntity : ICurve
{
}

/// <summary>
/// IFC entity that defines a profile (a cross-section).
/// </summary>
interface IProfileDefinition : ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
}
