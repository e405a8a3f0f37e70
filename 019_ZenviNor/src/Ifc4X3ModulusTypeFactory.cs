/*
 * Supplies a new IFC4X3 modulus of translational subgrade reaction select type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3ModulusTypeFactory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcModulusOfTranslationalSubgradeReactionSelect4X3();
		}
	}
