namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System;
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Types;
	using ZenviNor.FileFormats.Ifc.Serialization.Attributes;

	/// <summary>
	/// Definition from IFC4X3.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcApplication : IfcEntityBase
	{
		private IfcOrganization fidg;
		private IfcLabel fidh;
		private IfcLabel fidi;
		private IfcIdentifier fidj;

		[AttributeAttribute]
		public IfcOrganization ApplicationDeveloper
		{
			get
			{
			    return this.fidg;
			}
			set
			{
			    this.fidg = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel Version
		{
			get
			{
			    return this.fidh;
			}
			set
			{
			    this.fidh = value;
			}
		}

		[AttributeAttribute]
		public IfcLabel ApplicationFullName
		{
			get
			{
			    return this.fidi;
			}
			set
			{
			    this.fidi = value;
			}
		}

		[AttributeAttribute]
		public IfcIdentifier ApplicationIdentifier
		{
			get
			{
			    return this.fidj;
			}
			set
			{
			    this.fidj = value;
			}
		}
	}
}
