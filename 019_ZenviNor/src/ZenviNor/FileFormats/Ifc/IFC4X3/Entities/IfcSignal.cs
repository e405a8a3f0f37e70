using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// An IfcSignal is an electronic device carrying information packets.
	/// </summary>
	/// <remarks>
	/// Historically, the IfcSignal has been implemented as instances IfcDistributionElement with its DisributionSystem attribute set to .Signal. Now the entity to be used as its instance definition is the IfcSignal.
	/// #### Property Sets for Occurrences
	/// | Property Set Name | Reference view |  Description |
	/// | - | - | - |
	/// | <Def asp='xm'>Pset_SignalCommon </Def> | for IfcSignal |  Shared for one or more subtypes of `IfcSignal` |
	/// #### Components:
	/// | Name   | Entity type          |        |
	/// |:-- |:----------------- | :-- |
	/// | IfcSignal  | IfcSignal | It can be instantiated, is assigned a GlobalID. |
	/// | IfcSignalType | IfcSignalType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute: <br> IfcRelDefinesByType.RelatingType : IfcSignalType |
	/// #### Predefined types for IfcSignalType
	/// | Enum | Description |
	/// |:---- | ----------- |
	/// | <Def asp=''> AUDIO | An enumerator denoting that the signal device carries audible information. The information may be conveyed as speech or tone-like  effect signaling information conveyed as sound. |
	/// | <Def asp='pdm'> VISUAL | An enumerator denoting that the signal device carries visual information. |
	/// | <Def asp=''> MIXED | An enumerator denoting that the sugnal device carries two different information of which one is audio and another one is visual. |
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSignal : IfcFlowTerminal
	{
		IfcSignalTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a signaling device element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// NOTE  `TYPEDEFINEDBYTYPE`, is obtained throuhg the `IfcRelDefinedByType` which allows to assign a signalling device type that provides additional parameterization.
		/// </remarks>

		[PropertyPosition]
		public IfcSignalTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
