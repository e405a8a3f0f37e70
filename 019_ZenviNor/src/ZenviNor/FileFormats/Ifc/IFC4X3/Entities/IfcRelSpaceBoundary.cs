using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelSpaceBoundary is a subordinate binary association relationship.  The IfcRelSpaceBoundary associates a bounding instance of IfcElement to an instance of IfcSpaceBoundarySelect.</para> 
	/// <para> In case where an element is bounding multiple spaces, then an instance of IfcRelSpaceBoundary is needed for each space the IfcElement is bounding.</para>
	/// <para> The IfcRelSpaceBoundary relationship has two sub-types: IfcRelSpaceBoundary1stLevel and IfcRelSpaceBoundary2ndLevel.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelSpaceBoundary : IfcRelConnects
	{
		private IfcSpaceBoundarySelect fkbn;
		private IfcElement fkbo;
		private IfcConnectionGeometry fkbp;
		private IfcPhysicalOrVirtualEnum? fkbq;
		private IfcInternalOrExternalEnum? fkbr;

		/// <summary>
		/// <para>HISTORY: New entity in IFC2x2.</para>
		/// </summary>
		[IfcAttribute]
		public IfcSpaceBoundarySelect RelatingSpace
		{
			get
			{
				return this.fkbn;
			}
			set
			{
				this.fkbn = value;
			}
		}
		/// <summary>
		/// <para>HISTORY: New entity in IFC2x2.</para>
		/// </summary>
		[IfcAttribute]
		public IfcElement RelatedBuildingElement
		{
			get
			{
				return this.fkbo;
			}
			set
			{
				this.fkbo = value;
			}
		}
		/// <summary>
		/// <para>IFC2x3 CHANGE: Attribute made optional.</para>
		/// </summary>
		[IfcAttribute]
		public IfcConnectionGeometry ConnectionGeometry
		{
			get
			{
				return this.fkbp;
			}
			set
			{
				this.fkbp = value;
			}
		}
		/// <summary>
		/// <para>HISTORY New entity in IFC2x2.</para>
		/// </summary>
		[IfcAttribute]
		public IfcPhysicalOrVirtualEnum? PhysicalOrVirtualBoundary
		{
			get
			{
				return this.fkbq;
			}
			set
			{
				this.fkbq = value;
			}
		}
		/// <summary>
		/// <para>HISTORY New entity in IFC2x2.</para>
		/// </summary>
		[IfcAttribute]
		public IfcInternalOrExternalEnum? InternalOrExternalBoundary
		{
			get
			{
				return this.fkbr;
			}
			set
			{
				this.fkbr = value;
			}
		}
	}
}
