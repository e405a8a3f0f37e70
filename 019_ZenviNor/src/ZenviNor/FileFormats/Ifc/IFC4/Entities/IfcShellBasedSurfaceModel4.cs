using System.Linq;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShellBasedSurfaceModel4: IfcGeometricRepresentationItem4, IIfcSelectSource, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
	    IfcCollection<Types.IfcShell4> sbsmBoundary;
	    IfcCollection<IIfcSelect> IIfcSelectSource.GetItems()
	    {
		    return SbsmBoundary.Select<IIfcSelect>(shell => shell);
	    }

	    [EntityAttribute]
	    [TypeReference(TargetType = typeof(Types.IfcShell4))]
		public IfcCollection<Types.IfcShell4> SbsmBoundary
	    {
	        get => sbsmBoundary; 
            set => sbsmBoundary = value;
	    }

    }
}
