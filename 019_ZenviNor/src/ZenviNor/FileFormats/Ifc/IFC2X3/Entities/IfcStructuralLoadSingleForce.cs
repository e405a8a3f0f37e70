using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This load defines the action i.e. a concentrated static action on a structure (examples are imposed column loads, gravity soil pressure loads).
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
	{
		private IfcForceMeasure forceX;
		private IfcForceMeasure forceY;
		private IfcForceMeasure forceZ;
		private IfcTorqueMeasure momentX;
		private IfcTorqueMeasure momentY;
		private IfcTorqueMeasure momentZ;
		
		///<summary>
		/// Concentrated force in global X axis direction.
		///</summary>
		[zkb]
		public IfcForceMeasure ForceX
		{
			get
			{
				IfcForceMeasure result = this.forceX;
				return result;
			}
			set
			{
				forceX = value;
			}
		}
		
		///<summary>
		/// Concentrated force in global Y axis direction.
		///</summary>
		[zkb]
		public IfcForceMeasure ForceY
		{
			get
			{
				IfcForceMeasure result = this.forceY;
				return result;
			}
			set
			{
				forceY = value;
			}
		}
		
		///<summary>
		/// Concentrated force in global Z axis direction.
		///</summary>
		[zkb]
		public IfcForceMeasure ForceZ
		{
			get
			{
				IfcForceMeasure result = this.forceZ;
				return result;
			}
			set
			{
				forceZ = value;
			}
		}
		
		///<summary>
		/// Concentrated moment about global X axis (also called torque in ISO 13822:2010, or Tx in EN 1990). The concentrated moments are considered to be primary acting, never induced or due to eccentricity as defined in EUROCODE (EN 1991-1-1).
		///</summary>
		[zkb]
		public IfcTorqueMeasure MomentX
		{
			get
			{
				IfcTorqueMeasure result = this.momentX;
				return result;
			}
			set
			{
				momentX = value;
			}
		}
		
		///<summary>
		/// Concentrated moment about global Y axis (also called torque in ISO 13822:2010, or Ty in EN 1990). The concentrated moments are considered to be primary acting, never induced or due to eccentricity as defined in EUROCODE (EN 1991-1-1).
		///</summary>
		[zkb]
		public IfcTorqueMeasure MomentY
		{
			get
			{
				IfcTorqueMeasure result = this.momentY;
				return result;
			}
			set
			{
				momentY = value;
			}
		}
		
		///<summary>
		/// Concentrated moment about global Z axis (also called torque in ISO 13822:2010, or Tz in EN 1990). The concentrated moments are considered to be primary acting, never induced or due to eccentricity as defined in EUROCODE (EN 1991-1-1).
		///</summary>
		[zkb]
		public IfcTorqueMeasure MomentZ
		{
			get
			{
				IfcTorqueMeasure result = this.momentZ;
				return result;
			}
			set
			{
				momentZ = value;
			}
		}
		
	}
}
