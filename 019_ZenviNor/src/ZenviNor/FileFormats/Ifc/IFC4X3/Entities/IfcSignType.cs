using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// A type of a sign.  
	/// </summary>
	/// <remarks>
	/// TYPICAL USAGE  A typical example of a sign is an exit sign, a direction sign, a compass.
	/// 
	/// Historically, the IfcSign has been implemented as instances of IfcDistributionElement with its DisributionSystem attribute set to .Signal. Now the entity to be used as its instance definition is the IfcSign.
	/// #### Components:
	/// | Name   | Entity type          |        |
	/// |:-- |:----------------- | :-- |
	/// | IfcSign  | IfcSign | It can be instantiated, is assigned a GlobalID. |
	/// | IfcSignType | IfcSignType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute: <br> IfcRelDefinesByType.RelatingType : IfcSignType |
	/// #### Predefined types for IfcSignType
	/// | Enum | Description |
	/// | ---- | ----------- |
	/// | <Def asp=''> MARKER </Def>   | A pointer to identify a certain place. It is electronically detectable attached to or painted onto a floor or a wall. <br> EXAMPLE 1 The detectable special floor painting applications are used for fire fighting purposes and evacuation roots detection systems for disabled persons.<br> EXAMPLE 2 Electronic seeming sign attached to or painted on a wall to identify our determine a certain position or route. |
	/// | <Def asp=''> MIRROR </Def>   | A mirror for viewing around corners and into otherwise blind spots. |
	/// | <Def asp=''> PICTORAL </Def> | A sign that represents visual information in the form of a picture, symbol, illustration, or pattern, without using words or a written script.|
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSignType : IfcElementComponentType
	{
		IfcSignTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a sign element type from which the type required may be set. For subtypes of other types, different predefined types may be defined.
		/// </summary>

		[PropertyPosition]
		public IfcSignTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
