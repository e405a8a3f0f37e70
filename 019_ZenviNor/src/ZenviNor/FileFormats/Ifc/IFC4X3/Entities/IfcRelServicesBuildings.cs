using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelServicesBuildings relationship is used to define a system serving the building.</para>
	/// <para>HISTORY: New entity in IFC2x2.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelServicesBuildings : IfcRelConnects
	{
		private IfcSystem fkbl;
		private IfcCollection<IfcSpatialElement> fkbm;

		/// <summary>
		/// <para>IfcRelServicesBuildings.RelatingSystem: The system that serves the building.</para>
		/// </summary>
		[IfcAttribute]
		public IfcSystem RelatingSystem
		{
			get
			{
				return this.fkbl;
			}
			set
			{
				this.fkbl = value;
			}
		}
		/// <summary>
		/// <para>IfcRelServicesBuildings.RelatedBuildings: The spatial structure elements (site, building story or space) that are served by the system.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcSpatialElement))]
		public IfcCollection<IfcSpatialElement> RelatedBuildings
		{
			get
			{
				return this.fkbm;
			}
			set
			{
				this.fkbm = value;
			}
		}
	}
}
