/*
 * Creates a new IFC2X3 colour type instance on each call.
 */
#pragma warning disable

internal sealed class ColourTypeFactory : IIfcTypeProvider
{public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcColour2X3(); }
}
