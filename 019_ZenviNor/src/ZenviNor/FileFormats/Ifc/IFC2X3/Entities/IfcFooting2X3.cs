using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcFooting is an element (normally situated below ground level) which transfers a concentrated load from a column or wall to an underlying support. 
	/// IfcFooting might also be used to separate multiple building elements which are located in the same spatial container.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// The PredefinedType for IfcFooting:
	/// This enumeration type is comprised of the following values and semantics:
	/// FOOTING
	/// Defines a standard non-protruding footing configuration.
	/// BASE_SLAB
	/// Defines a footing that protrudes all around the column or wall support.
	/// PIERCAP
	/// Defines a footing which provides a support for large span structures.
	/// USERDEFINED
	/// User defined footing.
	/// NOTDEFINED
	/// Undefined footing.
	/// Geometry:
	/// IfcFooting inherits the geometry definition from IfcElement.Products can be defined according to guidelines documented in the product geometry chapter.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFooting2X3 : IfcBuildingElement2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// Identifies the predefined types of a footing element from which the type required may be set.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Identifies the predefined types of a footing element from which the type required may be set.
		/// </para>
		/// </value>
		[EntityAttribute]
		public System.Nullable<IfcFootingTypeEnum2X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}

			set
			{
				this.predefinedType = value;
			}
		}
		#endregion

		private System.Nullable<IfcFootingTypeEnum2X3> predefinedType;
	}
}
