using ZenviNor.FileFormats.Ifc;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// Implementation of the Library Information (IfcLibraryInformation) entity
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
    public class IfcLibraryInformation4 : IfcExternalInformation4
	{
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 @name_15340;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 @version_15341;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 @publisher_15342;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 @versionDate_15343;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcURIReference4 @location_15344;
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 @description_15345;

		private bool IsAssociatedBy(IfcRelAssociatesLibrary4 ifcRelAssociatesLibrary4) => ifcRelAssociatesLibrary4.RelatingLibrary != null && ifcRelAssociatesLibrary4.RelatingLibrary.Equals(this);

		private bool IsReferencedBy(IfcLibraryReference4 ifcLibraryReference4) => ifcLibraryReference4.ReferencedLibrary != null && ifcLibraryReference4.ReferencedLibrary.Equals(this);

		/// <summary>
		/// Attribute Name from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Name
		{
			
			get
			{
				return this.@name_15340; }
			set { this.@name_15340 = value; }
		}
		
		/// <summary>
		/// Attribute Version from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Version
		{
			
			get
			{
				return this.@version_15341; }
			set { this.@version_15341 = value; }
		}
		
		/// <summary>
		/// Attribute Publisher from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 Publisher
		{
			
			get
			{
				return this.@publisher_15342; }
			set { this.@publisher_15342 = value; }
		}
		
		/// <summary>
		/// Attribute VersionDate from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 VersionDate
		{
			
			get
			{
				return this.@versionDate_15343; }
			set { this.@versionDate_15343 = value; }
		}
		
		/// <summary>
		/// Attribute Location from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcURIReference4 Location
		{
			
			get
			{
				return this.@location_15344; }
			set { this.@location_15344 = value; }
		}
		
		/// <summary>
		/// Attribute Description from IfcLibraryInformation entity
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Description
		{
			
			get
			{
				return this.@description_15345; }
			set { this.@description_15345 = value; }
		}
	}
}
