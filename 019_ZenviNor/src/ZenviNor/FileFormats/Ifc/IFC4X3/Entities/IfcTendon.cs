using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTendon
/// <summary>
/// <para>
/// This element type is suitable for representing reinforcement steel with high yield strength. It is applicable for representation 
/// of bond and strand in prestressed and post-tensioned structures.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTendon : IfcReinforcingElement {
#region attributes
private IfcTendonTypeEnum? predefinedType; 
private IfcPositiveLengthMeasure nominalDiameter; 
private IfcAreaMeasure crossSectionArea; 
private IfcForceMeasure tensionForce; 
private IfcPressureMeasure preStress; 
private IfcNormalisedRatioMeasure frictionCoefficient; 
private IfcPositiveLengthMeasure anchorageSlip; 
private IfcPositiveLengthMeasure minCurvatureRadius; 

[IndexedProperty]
public IfcTendonTypeEnum? PredefinedType {
	get { return this.predefinedType; }
	set { predefinedType = value; } 
}
[IndexedProperty]
public IfcPositiveLengthMeasure NominalDiameter {
	get { return this.nominalDiameter; }
	set { nominalDiameter = value; } 
}
[IndexedProperty]
public IfcAreaMeasure CrossSectionArea {
	get { return this.crossSectionArea; }
	set { crossSectionArea = value; } 
}
[IndexedProperty]
public IfcForceMeasure TensionForce {
	get { return this.tensionForce; }
	set { tensionForce = value; } 
}
[IndexedProperty]
public IfcPressureMeasure PreStress {
	get { return this.preStress; }
	set { preStress = value; } 
}
[IndexedProperty]
public IfcNormalisedRatioMeasure FrictionCoefficient {
	get { return this.frictionCoefficient; }
	set { frictionCoefficient = value; } 
}
[IndexedProperty]
public IfcPositiveLengthMeasure AnchorageSlip {
	get { return this.anchorageSlip; }
	set { anchorageSlip = value; } 
}
[IndexedProperty]
public IfcPositiveLengthMeasure MinCurvatureRadius {
	get { return this.minCurvatureRadius; }
	set { minCurvatureRadius = value; } 
}
#endregion
}

#endregion IfcTendon

}
