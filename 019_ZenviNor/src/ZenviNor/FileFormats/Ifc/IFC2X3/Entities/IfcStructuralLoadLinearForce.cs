using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This load defines a uniform distributed line load over the surface of a structure (examples are self weight of pipelines, wind loading).
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
	{
		private IfcLinearForceMeasure linearForceX;
		private IfcLinearForceMeasure linearForceY;
		private IfcLinearForceMeasure linearForceZ;
		private IfcLinearMomentMeasure linearMomentX;
		private IfcLinearMomentMeasure linearMomentY;
		private IfcLinearMomentMeasure linearMomentZ;
		
		///<summary>
		/// Linear load component in direction of load m-vector reference curve or reference surface Axis1 direction.
		///</summary>
		[zkb]
		public IfcLinearForceMeasure LinearForceX
		{
			get
			{
				IfcLinearForceMeasure result = this.linearForceX;
				return result;
			}
			set
			{
				linearForceX = value;
			}
		}
		
		///<summary>
		/// Linear load component normal to direction of load m-vector reference curve or reference surface Axis1 direction and contained in load curve or load surface.
		///</summary>
		[zkb]
		public IfcLinearForceMeasure LinearForceY
		{
			get
			{
				IfcLinearForceMeasure result = this.linearForceY;
				return result;
			}
			set
			{
				linearForceY = value;
			}
		}
		
		///<summary>
		/// Linear load component normal to direction of load m-vector reference curve or reference surface Axis1 direction and normal to load curve or load surface.
		///</summary>
		[zkb]
		public IfcLinearForceMeasure LinearForceZ
		{
			get
			{
				IfcLinearForceMeasure result = this.linearForceZ;
				return result;
			}
			set
			{
				linearForceZ = value;
			}
		}
		
		///<summary>
		/// Linear load component moment about direction of load m-vector reference curve or reference surface Axis1 direction. This is also called linear torque m as defined in ISO 31-0, or linear torsional moment t as defined in ISO13822:2010. Linear torque T as defined in the alternative EN standards (EN 1990) is the same as LinearMomentZ.
		///</summary>
		[zkb]
		public IfcLinearMomentMeasure LinearMomentX
		{
			get
			{
				IfcLinearMomentMeasure result = this.linearMomentX;
				return result;
			}
			set
			{
				linearMomentX = value;
			}
		}
		
		///<summary>
		/// Linear load component moment about direction of load m-vector reference curve or reference surface Axis1 direction and normal to load curve or load surface, normally causing bending about the Axis2 direction of the load m-vector reference curve or reference surface.
		///</summary>
		[zkb]
		public IfcLinearMomentMeasure LinearMomentY
		{
			get
			{
				IfcLinearMomentMeasure result = this.linearMomentY;
				return result;
			}
			set
			{
				linearMomentY = value;
			}
		}
		
		///<summary>
		/// Linear load component moment about direction of load m-vector reference curve or reference surface Axis1 direction and normal to load curve or load surface, normally causing bending about the Axis3 direction of the load m-vector reference curve or reference surface.
		///</summary>
		[zkb]
		public IfcLinearMomentMeasure LinearMomentZ
		{
			get
			{
				IfcLinearMomentMeasure result = this.linearMomentZ;
				return result;
			}
			set
			{
				linearMomentZ = value;
			}
		}
		
	}
}
