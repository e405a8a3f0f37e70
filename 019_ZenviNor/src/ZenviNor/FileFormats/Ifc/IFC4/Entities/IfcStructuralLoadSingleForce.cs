namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
	{
		private IfcForceMeasure forceX;

		private IfcForceMeasure forceY;

		private IfcForceMeasure forceZ;

		private IfcTorqueMeasure momentX;

		private IfcTorqueMeasure momentY;

		private IfcTorqueMeasure momentZ;

		[zkb()]
		public IfcForceMeasure ForceX
		{
			get
			{
				return forceX;
			}
			set
			{
				forceX = value;
			}
		}

		[zkb()]
		public IfcForceMeasure ForceY
		{
			get
			{
				return forceY;
			}
			set
			{
				forceY = value;
			}
		}

		[zkb()]
		public IfcForceMeasure ForceZ
		{
			get
			{
				return forceZ;
			}
			set
			{
				forceZ = value;
			}
		}

		[zkb()]
		public IfcTorqueMeasure MomentX
		{
			get
			{
				return momentX;
			}
			set
			{
				momentX = value;
			}
		}

		[zkb()]
		public IfcTorqueMeasure MomentY
		{
			get
			{
				return momentY;
			}
			set
			{
				momentY = value;
			}
		}

		[zkb()]
		public IfcTorqueMeasure MomentZ
		{
			get
			{
				return momentZ;
			}
			set
			{
				momentZ = value;
			}
		}
	}
}
