using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Serialization;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>
	/// The IfcSpatialElement encapsulates all spatial structure elements. Different types of spatial elements may be assigned to building project models, including, IfcBuilding and IfcSpace objects.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialElement : IfcProduct
	{
		#region Fields

		private IfcLabel longName;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Determines whether this element is the relating structure of the specified containment relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsContainerFor(IfcRelContainedInSpatialStructure relation)
		{
			if ((relation.RelatingStructure != null)) {
				return relation.RelatingStructure.Equals(this);
			}

			return false;
		}

		/// <summary>
		/// Determines whether this element is among the related buildings of the specified relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsServiceProvidingFor(IfcRelServicesBuildings relation)
		{
			if ((relation.RelatedBuildings != null)) {
				return relation.RelatedBuildings.Contains(this);
			}

			return false;
		}

		/// <summary>
		/// Determines whether this element is the relating structure of the specified reference relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsElementReferenceProviderFor(IfcRelReferencedInSpatialStructure relation)
		{
			if ((relation.RelatingStructure != null)) {
				return relation.RelatingStructure.Equals(this);
			}

			return false;
		}

		/// <summary>
		/// Determines whether this element is the related element of the specified interference relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsSpatialInterferanceElement(IfcRelInterferesElements relation)
		{
			if ((relation.RelatedElement != null)) {
				return IfcInterferenceSelect.Equals(relation.RelatedElement, this);
			}

			return false;
		}

		/// <summary>
		/// Determines whether this element is the relating element of the specified interference relation.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <returns></returns>
		private bool IsSpatialRecipientElement(IfcRelInterferesElements relation)
		{
			if ((relation.RelatingElement != null)) {
				return IfcInterferenceSelect.Equals(relation.RelatingElement, this);
			}

			return false;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Descriptive spatial element name, for user facing purpose and recognition purposes. For user facing purposes the attribute IfcObject.Name should used instead.
		/// </summary>
		public IfcLabel LongName
		{
			get { return longName; }
			set
			{
				longName = value;
			}
		}

		#endregion Properties
	}
}
