/*
 * Creates a new IfcTrimmingSelect2X3 whenever GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class TrimmingSelect2X3Factory : IIfcTypeProvider
	{
		public IIfcType GetIfcType()
		{
			return new IfcTrimmingSelect2X3();
		}
	}
