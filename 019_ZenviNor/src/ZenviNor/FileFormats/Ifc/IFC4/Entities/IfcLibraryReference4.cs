using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Library Reference (IfcLibraryReference) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLibraryReference4 : IfcExternalReference4
	{
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 @description_15372;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLanguageId4 @language_15373;
		private IfcLibraryInformation4 @referencedLibrary_15672;

		private bool IsAssociatedBy(IfcRelAssociatesLibrary4 ifcRelAssociatesLibrary4) => ifcRelAssociatesLibrary4.RelatingLibrary != null && ifcRelAssociatesLibrary4.RelatingLibrary.Equals(this);

		/// <summary>
		/// Attribute Description from IfcLibraryReference entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Description
		{
			
			get
			{
				return this.@description_15372; }
			set { this.@description_15372 = value; }
		}
		
		/// <summary>
		/// Attribute Language from IfcLibraryReference entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLanguageId4 Language
		{
			
			get
			{
				return this.@language_15373; }
			set { this.@language_15373 = value; }
		}
		
		/// <summary>
		/// Attribute ReferencedLibrary from IfcLibraryReference entity
		/// </summary>
		[EntityAttribute]
		public IfcLibraryInformation4 ReferencedLibrary
		{
			
			get
			{
				return this.@referencedLibrary_15672; }
			set { this.@referencedLibrary_15672 = value; }
		}
	}
}
