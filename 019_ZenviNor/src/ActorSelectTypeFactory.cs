/*
 * Hands out a new IfcActorSelect4 type object on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ActorSelectTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcActorSelect4(); }
}
