using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcApplication</strong><para>
	/// application and version used for developing the model.
	/// </para></para></strong></summary>
	/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>
	/// Independent construct holding the reference to the application/version used for developing the model.
	/// </para></para></remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcApplication4 : IfcEntityBase
	{
		private IfcOrganization4 applicationDeveloper;
		private IfcLabel4 version;
		private IfcLabel4 applicationFullName;
		private IfcIdentifier4 applicationIdentifier;
		/// <summary>Interface description: <strong>ApplicationDeveloper</strong><para>
		/// Reference to the person, organization, company the application was developed by.
		/// </para></summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>Reference to the person, organization, company the application was developed by. </para></para></remarks>
		[EntityAttribute]
		public IfcOrganization4 ApplicationDeveloper
		{
			get
			{
				return applicationDeveloper;
			}
			set
			{
				applicationDeveloper = value;
			}
		}
		/// <summary>Interface description: <strong>Version</strong><para>
		/// The version number of the product.
		/// </para></summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>Version number of the application, describing major release and point release.</para></para></remarks>
		[EntityAttribute]
		public IfcLabel4 Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
		/// <summary>Interface description: <strong>ApplicationFullName</strong><para>
		/// Full Name of the application for display purposes, containing product name and release name.
		/// </para></summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>Full Name of the application for display purposes, containing product name and release name.</para></para></remarks>
		[EntityAttribute]
		public IfcLabel4 ApplicationFullName
		{
			get
			{
				return applicationFullName;
			}
			set
			{
				applicationFullName = value;
			}
		}
		/// <summary>Interface description: <strong>ApplicationIdentifier</strong><para>
		/// Unique identifier of the product.
		/// </para></summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>The unique identifier of the application used internally to reference the application. </para></para></remarks>
		[EntityAttribute]
		public IfcIdentifier4 ApplicationIdentifier
		{
			get
			{
				return applicationIdentifier;
			}
			set
			{
				applicationIdentifier = value;
			}
		}
	}
}
