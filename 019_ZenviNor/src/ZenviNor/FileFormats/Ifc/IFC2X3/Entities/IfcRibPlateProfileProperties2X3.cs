using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRibPlateProfileProperties2X3 : IfcProfileProperties2X3
	{
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywk;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywl;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywm;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 fywn;
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRibPlateDirectionEnum2X3> fywo;

		/// <summary>
		/// Thickness of the plate
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Thickness
		{
			get
			{
				return fywk;
			}
			set
			{
				fywk = value;
			}
		}

		/// <summary>
		/// Height of the rib in the plate
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 RibHeight
		{
			get
			{
				return fywl;
			}
			set
			{
				fywl = value;
			}
		}

		/// <summary>
		/// Width of the rib in the plate
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 RibWidth
		{
			get
			{
				return fywm;
			}
			set
			{
				fywm = value;
			}
		}

		/// <summary>
		/// Spacing of the rib in the plate
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 RibSpacing
		{
			get
			{
				return fywn;
			}
			set
			{
				fywn = value;
			}
		}

		/// <summary>
		/// Direction of the rib in the plate
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRibPlateDirectionEnum2X3> Direction
		{
			get
			{
				return fywo;
			}
			set
			{
				fywo = value;
			}
		}
	}
}
