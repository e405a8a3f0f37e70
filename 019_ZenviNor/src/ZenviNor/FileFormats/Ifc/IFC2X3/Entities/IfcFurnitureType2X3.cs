using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcFurnitureType defines common assembly and shape characteristics to multiple occurrences of IfcFurniture. 
	/// It is often found in reference libraries.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// The IfcFurnitureType is a type definition entity that is subject to type / occurrence semantics. It defines parameters and characteristics that are valid for the occurrences 
	/// of IfcFurniture element.
	/// HISTORY New entity in IFC Release 2x
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFurnitureType2X3 : IfcFurnishingElementType2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// Information about the assembly place of the furniture - either in the factory (FACTORY) or on site (SITE).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Information about the assembly place of the furniture - either in the factory (FACTORY) or on site (SITE).
		/// </para>
		/// </value>
		[EntityAttribute]
		public System.Nullable<IfcAssemblyPlaceEnum2X3> AssemblyPlace
		{
			get
			{
				return this.assemblyPlace;
			}

			set
			{
				this.assemblyPlace = value;
			}
		}
		#endregion

		private System.Nullable<IfcAssemblyPlaceEnum2X3> assemblyPlace;
	}
}
