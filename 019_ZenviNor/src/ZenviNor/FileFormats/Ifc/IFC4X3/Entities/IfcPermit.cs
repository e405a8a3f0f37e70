using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// IfcPermit is used to specify a technical permit or planning permission for a working plan or a sub-phase 
	/// within a work schedule. A status can be associated with the permit. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPermit : IfcControl													
	{
		private IfcPermitTypeEnum? predefinedType;
		private IfcLabel status;
		private IfcText longDescription;
		/// <summary>Denotes the predefined types of a permit.</summary>
		[IfcProperty]
		public IfcPermitTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
		/// <summary>
		/// Get or set Status attribute of IfcPermit entity
		/// <para> Representing the approval status of the permit.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcLabel Status
		{
			get { return this.status; }
			set { this.status = value; }
		}
		/// <summary>
		/// Get or set LongDescription attribute of IfcPermit entity
		/// <para> Additional description of the permit.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcText LongDescription
		{
			get { return this.longDescription; }
			set { this.longDescription = value; }
		}
	}
}
