using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelDefinesByType indicates that objects have a type-occurrence relationship to a type object (which defines the characteristics common to all occurrences of that type).</para>
	/// <para> NOTE A type object is an instance of subtype of IfcTypeObject.</para>
	/// <para>HISTORY New entity in IFC2x2.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelDefinesByType : IfcRelDefines
	{
		private IfcCollection<IfcObject> fkam;
		private IfcTypeObject fkan;

		/// <summary>
		/// <para>IfcRelDefinesByType.RelatedObjects : SET[1:?] OF IfcObject: The assignment of an instance of IfcObject to this relationship. This mapping must be consistent with the subtype of IfcTypeObject that is used.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcObject))]
		public IfcCollection<IfcObject> RelatedObjects
		{
			get
			{
				return this.fkam;
			}
			set
			{
				this.fkam = value;
			}
		}
		/// <summary>
		/// <para>IfcRelDefinesByType.RelatingType: The assignment of an instance of IfcTypeObject to this relationship. This mapping must be consistent with the subtype of IfcObject that is used.</para>
		/// </summary>
		[IfcAttribute]
		public IfcTypeObject RelatingType
		{
			get
			{
				return this.fkan;
			}
			set
			{
				this.fkan = value;
			}
		}
	}
}
