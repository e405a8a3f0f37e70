using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2x3.Analysis;
using ZenviNor.FileFormats.Ifc.IFC2x3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2x3.Helpers;
using ZenviNor.FileFormats.Ifc.IFC2x3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Parser;
using ZenviNor.FileFormats.Ifc.IFC4.Parser.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Schema;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Definitions;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Rules;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Entity IfcReferencesValueDocument defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcReferencesValueDocument;
	///   ReferencedDocument: IfcDocumentSelect;
	///   ReferencingValues: SET[1:?] OF IfcAppliedValue;
	///   Name: IfcLabel;
	///   Description: IfcText;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReferencesValueDocument : IfcEntityBase
	{
		/// <summary>
		/// Corresponds to IFC attribute ReferencedDocument.
		/// </summary>
		private IfcDocumentSelect referencedDocument = null;

		private IfcCollection<IfcAppliedValue> referencingValues = null;

		private IfcLabel name = null;

		private IfcText description = null;

		/// <summary>
		/// Corresponds to IFC attribute ReferencedDocument.
		/// </summary>
		[IfcAttribute]
		public IfcDocumentSelect ReferencedDocument
		{
			get
			{
				return referencedDocument;
			}
			set
			{
				referencedDocument = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute ReferencingValues.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItem(ItemType = typeof(IfcAppliedValue))]
		public IfcCollection<IfcAppliedValue> ReferencingValues
		{
			get
			{
				return referencingValues;
			}
			set
			{
				referencingValues = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Name.
		/// </summary>
		[IfcAttribute]
		public IfcLabel Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Corresponds to IFC attribute Description.
		/// </summary>
		[IfcAttribute]
		public IfcText Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
	}
}
