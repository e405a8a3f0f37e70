/*
 * Provides a new IfcModulusOfRotationalSubgradeReactionMeasure2X3 object each time GetIfcType is
 * called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ModulusOfRotationalSubgradeReactionMeasure2X3Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcModulusOfRotationalSubgradeReactionMeasure2X3();
		}
	}
