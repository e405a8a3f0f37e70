/*
 * Holds the six stiffness values of an IFC4 boundary node condition, on top of what
 * IfcBoundaryCondition4 carries: three translational and three rotational, one for each axis. Each
 * property reads and writes its backing field directly, with no checks, conversion or change
 * notification, so whatever is assigned is stored as given.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcBoundaryNodeCondition4 : IfcBoundaryCondition4
	{
		/// <summary>
		/// The X, Y and Z translational stiffnesses are independent: setting one leaves the other
		/// two unchanged, and an axis never assigned keeps its type's default value.
		/// </summary>
		private IfcTranslationalStiffnessSelect4 translationalStiffnessX;

		private IfcTranslationalStiffnessSelect4 translationalStiffnessY;

		private IfcTranslationalStiffnessSelect4 translationalStiffnessZ;

		/// <summary>
		/// Rotational stiffness about each axis uses IfcRotationalStiffnessSelect4, a separate type
		/// from the translational fields above.
		/// </summary>
		private IfcRotationalStiffnessSelect4 rotationalStiffnessX;

		private IfcRotationalStiffnessSelect4 rotationalStiffnessY;

		private IfcRotationalStiffnessSelect4 rotationalStiffnessZ;

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4 TranslationalStiffnessX
		{
			get
			{
				return translationalStiffnessX;
			}
			set
			{
				translationalStiffnessX = value;
			}
		}

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4 TranslationalStiffnessY
		{
			get
			{
				return translationalStiffnessY;
			}
			set
			{
				translationalStiffnessY = value;
			}
		}

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4 TranslationalStiffnessZ
		{
			get
			{
				return translationalStiffnessZ;
			}
			set
			{
				translationalStiffnessZ = value;
			}
		}

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4 RotationalStiffnessX
		{
			get
			{
				return rotationalStiffnessX;
			}
			set
			{
				rotationalStiffnessX = value;
			}
		}

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4 RotationalStiffnessY
		{
			get
			{
				return rotationalStiffnessY;
			}
			set
			{
				rotationalStiffnessY = value;
			}
		}

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4 RotationalStiffnessZ
		{
			get
			{
				return rotationalStiffnessZ;
			}
			set
			{
				rotationalStiffnessZ = value;
			}
		}
	}
}
