using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A signal carries information.  Its role is to signal.  It creates an analogue of an analogue or digital signal e.g. an audible sound.
	/// </summary>
	/// <remarks>
	/// Historically, the IfcSignal has been implemented as instances IfcDistributionElement with its DisributionSystem attribute set to .Signal. Now the entity to be used as its instance definition is the IfcSignal.
	/// #### Components:
	/// | Name   | Entity type          |        |
	/// |:-- |:----------------- | :-- |
	/// | IfcSignal  | IfcSignal | It can be instantiated, is assigned a GlobalID. |
	/// | IfcSignalType | IfcSignalType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute: <br> IfcRelDefinesByType.RelatingType : IfcSignalType |
	/// #### Predefined types for IfcSignalType
	/// | Enum | Description |
	/// | -- | --------------- |
	/// | <Def asp='AUDIO'> AUDIO </Def> | An enumerator denoting that the signal device is an audible signal. |
	/// | <Def asp='VISUAL'> VISUAL | An enumerator denoting that the signal device is a visual signal. |
	/// | <Def asp='MIXED'> MIXED </Def> | An enumerator denoting that the sugnal device combines two different signal types of which one is audio and another one is visual. |
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSignalType : IfcFlowTerminalType
	{
		IfcSignalTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a signaling device element type from which the type required may be set. For subtypes of other types, different predefined types may be defined.
		/// </summary>

		[PropertyPosition]
		public IfcSignalTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
