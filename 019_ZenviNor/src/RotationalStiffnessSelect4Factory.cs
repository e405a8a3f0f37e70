/*
 * Creates a new IfcRotationalStiffnessSelect4 each time GetIfcType runs.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class RotationalStiffnessSelect4Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcRotationalStiffnessSelect4();
		}
	}
