namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Types;
	using ZenviNor.FileFormats.Ifc.Serialization.Attributes;

	/// <summary>
	/// Definition from IFC4X3.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcApproval : IfcEntityBase
	{
		private IfcIdentifier fidy;
		private IfcLabel fidz;
		private IfcText fiea;
		private IfcDateTime fieb;
		private IfcLabel fiec;
		private IfcLabel fied;
		private IfcText fiee;
		private IfcActorSelect fief;
		private IfcActorSelect fieg;

		[AttributeAttribute]
		public IfcIdentifier Identifier
		{
			get
			{
			    return this.fidy;
			}
			set
			{
			    this.fidy = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Name
		{
			get
			{
			    return this.fidz;
			}
			set
			{
			    this.fidz = value;
			}
		}

		[AttributeAttribute]
		public IfcText Description
		{
			get
			{
			    return this.fiea;
			}
			set
			{
			    this.fiea = value;
			}
		}

		[AttributeAttribute]
		public IfcDateTime TimeOfApproval
		{
			get
			{
			    return this.fieb;
			}
			set
			{
			    this.fieb = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Status
		{
			get
			{
			    return this.fiec;
			}
			set
			{
			    this.fiec = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Level
		{
			get
			{
			    return this.fied;
			}
			set
			{
			    this.fied = value;
			}
		}

		[AttributeAttribute]
		public IfcText Qualifier
		{
			get
			{
			    return this.fiee;
			}
			set
			{
			    this.fiee = value;
			}
		}

		[AttributeAttribute]
		public IfcActorSelect RequestingApproval
		{
			get
			{
			    return this.fief;
			}
			set
			{
			    this.fief = value;
			}
		}

		[AttributeAttribute]
		public IfcActorSelect GivingApproval
		{
			get
			{
			    return this.fieg;
			}
			set
			{
			    this.fieg = value;
			}
		}

		private Boolean IsRelatedResourceOf(IfcExternalReferenceRelationship x)
		{
			if((x.RelatedResourceObjects != null))
			{
			    return x.RelatedResourceObjects.Select<object>(item => item.Value).Contains(this);
			}
			return false;
		}

		private Boolean IsApprovalOfAssociation(IfcRelAssociatesApproval x)
		{
			if(!ReferenceEquals(x.RelatingApproval, null))
			{
			    return x.RelatingApproval.Equals(this);
			}
			return false;
		}

		private Boolean IsApprovalOfResourceRelationship(IfcResourceApprovalRelationship x)
		{
			if(!ReferenceEquals(x.RelatingApproval, null))
			{
			    return x.RelatingApproval.Equals(this);
			}
			return false;
		}

		private Boolean IsRelatedApprovalOf(IfcApprovalRelationship x)
		{
			if((x.RelatedApprovals != null))
			{
			    return x.RelatedApprovals.Contains(this);
			}
			return false;
		}

		private Boolean IsRelatingApprovalOf(IfcApprovalRelationship x)
		{
			if(!ReferenceEquals(x.RelatingApproval, null))
			{
			    return x.RelatingApproval.Equals(this);
			}
			return false;
		}
	}
}
