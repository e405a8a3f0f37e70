using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGeometricSet

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeometricSet : IfcGeometricRepresentationItem, Ifc2DCompositeCurve
	{
		IfcCollection<IIfcSelect> Ifc2DCompositeCurve.IfcGeometricSetForIfc2DCompositeCurve()
		{
			return Elements.Select<IIfcSelect>( a => { return a; } );
		}
#region Private Methods

#endregion
#region Private Fields
		private IfcCollection<IfcGeometricSetSelect> elements;//0
#endregion

#region Public Properties
		[Order( 0 ), TypeKind( typeof( IfcGeometricSetSelect ) )]
		public IfcCollection<IfcGeometricSetSelect> Elements
		{
			get
			{
				return elements;
			}
			set
			{
				elements = value;
			}
		}

#endregion

	}
}
