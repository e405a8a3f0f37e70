using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcSlab defines a slab that serves as a floor or landing, and that bounds a space at its top or bottom or both.
	/// </para>
	/// <para>
	/// A slab has a horizontal or nearly horizontal upper surface, which may be planar or combined planar. The lower surface may also be nearly horizontal, allowing for slab soffits that are sloped.
	/// </para><para>
	/// NOTE The instance attribute PredefinedType was added with IFC2x4. It is no longer derived from the express-entity IfcSlabType.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlab : IfcBuiltElement
	{
		#region Fields

		private System.Nullable<IfcSlabTypeEnum> predefinedType;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Predefined generic types for a slab that are specific to the vocabulary given in this Specification. The attribute PredefinedType might be overridden in any IfcSlab subtype.
		/// </summary>
		public System.Nullable<IfcSlabTypeEnum> PredefinedType
		{
			get { return predefinedType; }
			set
			{
				predefinedType = value;
			}
		}

		#endregion Properties
	}
}
