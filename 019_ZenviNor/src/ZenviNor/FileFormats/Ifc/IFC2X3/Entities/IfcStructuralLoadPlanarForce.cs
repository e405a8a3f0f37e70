using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This type of load defines a uniform distributed surface load over the surface of a structure (examples are hydrostatic water pressure loads, blast loading).
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
	{
		private IfcPlanarForceMeasure planarForceX;
		private IfcPlanarForceMeasure planarForceY;
		private IfcPlanarForceMeasure planarForceZ;
		
		///<summary>
		/// PlanarForceX defines the planar load in global X direction on global X direction related surface (XY-plane).
		///</summary>
		[zkb]
		public IfcPlanarForceMeasure PlanarForceX
		{
			get
			{
				IfcPlanarForceMeasure result = this.planarForceX;
				return result;
			}
			set
			{
				planarForceX = value;
			}
		}
		
		///<summary>
		/// PlanarForceY defines the planar load in global Y direction related to global Y direction related surface (XZ-plane).
		///</summary>
		[zkb]
		public IfcPlanarForceMeasure PlanarForceY
		{
			get
			{
				IfcPlanarForceMeasure result = this.planarForceY;
				return result;
			}
			set
			{
				planarForceY = value;
			}
		}
		
		///<summary>
		/// PlanarForceZ defines the planar load in global Z direction related to global Z direction related surface (XY-plane).
		///</summary>
		[zkb]
		public IfcPlanarForceMeasure PlanarForceZ
		{
			get
			{
				IfcPlanarForceMeasure result = this.planarForceZ;
				return result;
			}
			set
			{
				planarForceZ = value;
			}
		}
		
	}
}
