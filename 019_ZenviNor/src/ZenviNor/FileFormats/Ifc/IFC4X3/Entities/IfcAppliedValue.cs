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
	public class IfcAppliedValue : IfcEntityBase
	{
		private IfcLabel fidk;
		private IfcText fidl;
		private IfcAppliedValueSelect fidm;
		private IfcMeasureWithUnit fidn;
		private IfcDate fido;
		private IfcDate fidp;
		private IfcLabel fidq;
		private IfcLabel fidr;
		private IfcArithmeticOperatorEnum? fids;
		private IfcCollection<IfcAppliedValue> fidt;

		[AttributeAttribute]
		public IfcLabel Name
		{
			get
			{
			    return this.fidk;
			}
			set
			{
			    this.fidk = value;
			}
		}

		[AttributeAttribute]
		public IfcText Description
		{
			get
			{
			    return this.fidl;
			}
			set
			{
			    this.fidl = value;
			}
		}

		[AttributeAttribute]
		public IfcAppliedValueSelect AppliedValue
		{
			get
			{
			    return this.fidm;
			}
			set
			{
			    this.fidm = value;
			}
		}

		[AttributeAttribute]
		public IfcMeasureWithUnit UnitBasis
		{
			get
			{
			    return this.fidn;
			}
			set
			{
			    this.fidn = value;
			}
		}

		[AttributeAttribute]
		public IfcDate ApplicableDate
		{
			get
			{
			    return this.fido;
			}
			set
			{
			    this.fido = value;
			}
		}

		[AttributeAttribute]
		public IfcDate FixedUntilDate
		{
			get
			{
			    return this.fidp;
			}
			set
			{
			    this.fidp = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Category
		{
			get
			{
			    return this.fidq;
			}
			set
			{
			    this.fidq = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Condition
		{
			get
			{
			    return this.fidr;
			}
			set
			{
			    this.fidr = value;
			}
		}

		[AttributeAttribute]
		public IfcArithmeticOperatorEnum? ArithmeticOperator
		{
			get
			{
			    return this.fids;
			}
			set
			{
			    this.fids = value;
			}
		}

		[AttributeAttribute]
		[CollectionDefiningTypeAttribute(DefiningType = typeof(IfcAppliedValue))]
		public IfcCollection<IfcAppliedValue> Components
		{
			get
			{
			    return this.fidt;
			}
			set
			{
			    this.fidt = value;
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
	}
}
