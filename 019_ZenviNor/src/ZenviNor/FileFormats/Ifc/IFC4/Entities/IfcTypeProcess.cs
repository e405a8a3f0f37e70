using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Definition of a commonly occurring set of properties that can be used to characterize process types.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcTypeProcess : IfcTypeObject
	{
		private IfcIdentifier identification;
		private IfcText longDescription;
		private IfcLabel processType;

		/// <summary>An alternative identification of this process type by the owning organization.</summary>
		[IfcProperty]
		public IfcIdentifier Identification
		{
			get { return this.identification;}
			set { this.identification = value; }
		}

		/// <summary>A detailed description of the process, typically used as a type product definition.</summary>
		[IfcProperty]
		public IfcText LongDescription
		{
			get { return this.longDescription;}
			set { this.longDescription = value; }
		}

		/// <summary>Additional description of the process type. It may be used to provide the user defined label whenever the PredefinedType attribute is set to USERDEFINED.</summary>
		[IfcProperty]
		public IfcLabel ProcessType
		{
			get { return this.processType;}
			set { this.processType = value; }
		}
		
		private bool RefersToThisProcess(IfcRelAssignsToProcess relation)
		{
			return (relation.RelatingProcess != null) && relation.RelatingProcess.Equals(this);
		}
	}
	
}
