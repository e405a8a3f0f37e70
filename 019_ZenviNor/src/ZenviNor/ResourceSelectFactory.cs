/*
 * Hands out a new IFC4 resource select type instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor
{
	internal sealed class ResourceSelectFactory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcResourceSelect4();
		}
	}
}
