using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// An IfcSign is a physical signal, marking, or device that serves for identification, advertisement, warning, or direction finding.
	/// </summary>
	/// <remarks>
	/// Historically, the IfcSign has been implemented as instances IfcDistributionElement with its DisributionSystem attribute set to .Signal. Now the entity to be used as its instance definition is the IfcSign.
	/// #### Property Sets for Occurrences
	/// Pset_SignCommon
	/// #### Components:
	/// | Name   | Entity type          |        |
	/// |:-- |:----------------- | :-- |
	/// | IfcSign  | IfcSign | It can be instantiated, is assigned a GlobalID. |
	/// | IfcSignType | IfcSignType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute: <br> IfcRelDefinesByType.RelatingType : IfcSignType |
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSign : IfcElementComponent
	{
		IfcSignTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a sign element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// NOTE. Predefined types provided for the attribute are implemented by providing IfcSignType with different IfcSignTypeEnum values.
		/// </remarks>

		[PropertyPosition]
		public IfcSignTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
