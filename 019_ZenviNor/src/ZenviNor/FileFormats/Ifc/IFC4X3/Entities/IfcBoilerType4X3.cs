using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System.Runtime.InteropServices;
	
	#region Entities
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoilerType4X3 : IfcEnergyConversionDeviceType4X3
	{
		private IfcBoilerTypeEnum4X3? _predefinedType;

		[EntityAttribute]
		public IfcBoilerTypeEnum4X3? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBooleanResult4X3 : IfcGeometricRepresentationItem4X3, IIfcPairSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		#region IfcBooleanResult interface
		#pragma warning disable 1591
		IIfcSelect IIfcPairSource.GetPrimary() { return this.FirstOperand; }
		IIfcSelect IIfcPairSource.GetSecondary() { return this.SecondOperand; }
		#pragma warning restore 1591
		#endregion

		#region Ifc Property
		#region Operator
		private IfcBooleanOperator4X3? _operator;

		[EntityAttribute]
		public IfcBooleanOperator4X3? Operator { get { return this._operator; } set { this._operator = value; } }
		#endregion
		#region FirstOperand
		private IfcBooleanOperand4X3 _firstOperand;

		[EntityAttribute]
		public IfcBooleanOperand4X3 FirstOperand { get { return this._firstOperand; } set { this._firstOperand = value; } }
		#endregion
		#region SecondOperand
		private IfcBooleanOperand4X3 _secondOperand;

		[EntityAttribute]
		public IfcBooleanOperand4X3 SecondOperand { get { return this._secondOperand; } set { this._secondOperand = value; } }
		#endregion
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public abstract class IfcBoundaryCondition4X3 : IfcEntityBase
	{
		#region Ifc Property
		private IfcLabel4X3 _name;

		[EntityAttribute]
		public IfcLabel4X3 Name { get { return this._name; } set { this._name = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoundaryEdgeCondition4X3 : IfcBoundaryCondition4X3
	{
		#region Ifc Property
		private IfcModulusOfTranslationalSubgradeReactionSelect4X3 _translationalStiffnessByLengthX;

		[EntityAttribute]
		public IfcModulusOfTranslationalSubgradeReactionSelect4X3 TranslationalStiffnessByLengthX { get { return this._translationalStiffnessByLengthX; } set { this._translationalStiffnessByLengthX = value; } }
		private IfcModulusOfTranslationalSubgradeReactionSelect4X3 _translationalStiffnessByLengthY;

		[EntityAttribute]
		public IfcModulusOfTranslationalSubgradeReactionSelect4X3 TranslationalStiffnessByLengthY { get { return this._translationalStiffnessByLengthY; } set { this._translationalStiffnessByLengthY = value; } }
		private IfcModulusOfTranslationalSubgradeReactionSelect4X3 _translationalStiffnessByLengthZ;

		[EntityAttribute]
		public IfcModulusOfTranslationalSubgradeReactionSelect4X3 TranslationalStiffnessByLengthZ { get { return this._translationalStiffnessByLengthZ; } set { this._translationalStiffnessByLengthZ = value; } }
		private IfcModulusOfRotationalSubgradeReactionSelect4X3 _rotationalStiffnessByLengthX;

		[EntityAttribute]
		public IfcModulusOfRotationalSubgradeReactionSelect4X3 RotationalStiffnessByLengthX { get { return this._rotationalStiffnessByLengthX; } set { this._rotationalStiffnessByLengthX = value; } }
		private IfcModulusOfRotationalSubgradeReactionSelect4X3 _rotationalStiffnessByLengthY;

		[EntityAttribute]
		public IfcModulusOfRotationalSubgradeReactionSelect4X3 RotationalStiffnessByLengthY { get { return this._rotationalStiffnessByLengthY; } set { this._rotationalStiffnessByLengthY = value; } }
		private IfcModulusOfRotationalSubgradeReactionSelect4X3 _rotationalStiffnessByLengthZ;

		[EntityAttribute]
		public IfcModulusOfRotationalSubgradeReactionSelect4X3 RotationalStiffnessByLengthZ { get { return this._rotationalStiffnessByLengthZ; } set { this._rotationalStiffnessByLengthZ = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoundaryFaceCondition4X3 : IfcBoundaryCondition4X3
	{
		#region Ifc Property
		private IfcModulusOfSubgradeReactionSelect4X3 _translationalStiffnessByAreaX;

		[EntityAttribute]
		public IfcModulusOfSubgradeReactionSelect4X3 TranslationalStiffnessByAreaX { get { return this._translationalStiffnessByAreaX; } set { this._translationalStiffnessByAreaX = value; } }
		private IfcModulusOfSubgradeReactionSelect4X3 _translationalStiffnessByAreaY;

		[EntityAttribute]
		public IfcModulusOfSubgradeReactionSelect4X3 TranslationalStiffnessByAreaY { get { return this._translationalStiffnessByAreaY; } set { this._translationalStiffnessByAreaY = value; } }
		private IfcModulusOfSubgradeReactionSelect4X3 _translationalStiffnessByAreaZ;

		[EntityAttribute]
		public IfcModulusOfSubgradeReactionSelect4X3 TranslationalStiffnessByAreaZ { get { return this._translationalStiffnessByAreaZ; } set { this._translationalStiffnessByAreaZ = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoundaryNodeCondition4X3 : IfcBoundaryCondition4X3
	{
		#region Ifc Property
		private IfcTranslationalStiffnessSelect4X3 _translationalStiffnessX;

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4X3 TranslationalStiffnessX { get { return this._translationalStiffnessX; } set { this._translationalStiffnessX = value; } }
		private IfcTranslationalStiffnessSelect4X3 _translationalStiffnessY;

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4X3 TranslationalStiffnessY { get { return this._translationalStiffnessY; } set { this._translationalStiffnessY = value; } }
		private IfcTranslationalStiffnessSelect4X3 _translationalStiffnessZ;

		[EntityAttribute]
		public IfcTranslationalStiffnessSelect4X3 TranslationalStiffnessZ { get { return this._translationalStiffnessZ; } set { this._translationalStiffnessZ = value; } }
		private IfcRotationalStiffnessSelect4X3 _rotationalStiffnessX;

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4X3 RotationalStiffnessX { get { return this._rotationalStiffnessX; } set { this._rotationalStiffnessX = value; } }
		private IfcRotationalStiffnessSelect4X3 _rotationalStiffnessY;

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4X3 RotationalStiffnessY { get { return this._rotationalStiffnessY; } set { this._rotationalStiffnessY = value; } }
		private IfcRotationalStiffnessSelect4X3 _rotationalStiffnessZ;

		[EntityAttribute]
		public IfcRotationalStiffnessSelect4X3 RotationalStiffnessZ { get { return this._rotationalStiffnessZ; } set { this._rotationalStiffnessZ = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoundaryNodeConditionWarping4X3 : IfcBoundaryNodeCondition4X3
	{
		#region Ifc Property
		private IfcWarpingStiffnessSelect4X3 _warpingStiffness;

		[EntityAttribute]
		public IfcWarpingStiffnessSelect4X3 WarpingStiffness { get { return this._warpingStiffness; } set { this._warpingStiffness = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoundingBox4X3 : IfcGeometricRepresentationItem4X3
	{
		#region Ifc Property
		#region Corner
		private IfcCartesianPoint4X3 _corner;

		[EntityAttribute]
		public IfcCartesianPoint4X3 Corner { get { return this._corner; } set { this._corner = value; } }
		#endregion
		#region XDim
		private IfcPositiveLengthMeasure4X3 _xDim;

		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 XDim { get { return this._xDim; } set { this._xDim = value; } }
		#endregion
		#region YDim
		private IfcPositiveLengthMeasure4X3 _yDim;

		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 YDim { get { return this._yDim; } set { this._yDim = value; } }
		#endregion
		#region ZDim
		private IfcPositiveLengthMeasure4X3 _zDim;

		[EntityAttribute]
		public IfcPositiveLengthMeasure4X3 ZDim { get { return this._zDim; } set { this._zDim = value; } }
		#endregion
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBoxedHalfSpace4X3 : IfcHalfSpaceSolid4X3
	{
		#region Ifc Property
		private IfcBoundingBox4X3 _enclosure;

		[EntityAttribute]
		public IfcBoundingBox4X3 Enclosure { get { return this._enclosure; } set { this._enclosure = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBridge4X3 : IfcFacility4X3
	{
		#region Ifc Property
		private IfcBridgeTypeEnum4X3? _predefinedType;

		[EntityAttribute]
		public IfcBridgeTypeEnum4X3? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBridgePart4X3 : IfcFacilityPart4X3
	{
		#region Ifc Property
		private IfcBridgePartTypeEnum4X3? _predefinedType;

		[EntityAttribute]
		public IfcBridgePartTypeEnum4X3? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBuilding4X3 : IfcFacility4X3
	{
		#region Ifc Property
		private IfcLengthMeasure4X3 _elevationOfRefHeight;

		[EntityAttribute]
		public IfcLengthMeasure4X3 ElevationOfRefHeight { get { return this._elevationOfRefHeight; } set { this._elevationOfRefHeight = value; } }
		private IfcLengthMeasure4X3 _elevationOfTerrain;

		[EntityAttribute]
		public IfcLengthMeasure4X3 ElevationOfTerrain { get { return this._elevationOfTerrain; } set { this._elevationOfTerrain = value; } }
		private IfcPostalAddress4X3 _buildingAddress;

		[EntityAttribute]
		public IfcPostalAddress4X3 BuildingAddress { get { return this._buildingAddress; } set { this._buildingAddress = value; } }
		#endregion
	}
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcBuildingElementPart4X3 : IfcElementComponent4X3
	{
		#region Ifc Property
		private IfcBuildingElementPartTypeEnum4X3? _predefinedType;

		[EntityAttribute]
		public IfcBuildingElementPartTypeEnum4X3? PredefinedType { get { return this._predefinedType; } set { this._predefinedType = value; } }
		#endregion
	}
	#endregion
}
