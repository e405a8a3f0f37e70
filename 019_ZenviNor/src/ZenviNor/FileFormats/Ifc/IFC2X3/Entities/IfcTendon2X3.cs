using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcTendon2X3 : IfcReinforcingElement2X3
    {
        private IfcTendonTypeEnum2X3? predefinedType;
		
		
		
		private IfcPositiveLengthMeasure2X3 nominalDiameter;
		
		
		
		private IfcAreaMeasure2X3 crossSectionArea;
		
		
		
		private IfcForceMeasure2X3 tensionForce;
		
		
		
		private IfcPressureMeasure2X3 preStress;
		
		
		
		private IfcNormalisedRatioMeasure2X3 frictionCoefficient;
		
		
		
		private IfcPositiveLengthMeasure2X3 anchorageSlip;
		
		
		
		private IfcPositiveLengthMeasure2X3 minCurvatureRadius;
        
        [EntityAttribute]
				public IfcTendonTypeEnum2X3? PredefinedType
        {
            get
            {
	            return predefinedType;
            }
            set 
            {
	            predefinedType = value;
            }
        }
 
        [EntityAttribute]
				public IfcPositiveLengthMeasure2X3 NominalDiameter
        {
            get
            {
	            return nominalDiameter;
            }
            set 
            {
	            nominalDiameter = value;
            }
        }
 
        [EntityAttribute]
				public IfcAreaMeasure2X3 CrossSectionArea
        {
            get
            {
	            return crossSectionArea;
            }
            set 
            {
	            crossSectionArea = value;
            }
        }
 
        [EntityAttribute]
				public IfcForceMeasure2X3 TensionForce
        {
            get
            {
	            return tensionForce;
            }
            set 
            {
	            tensionForce = value;
            }
        }
 
        [EntityAttribute]
				public IfcPressureMeasure2X3 PreStress
        {
            get
            {
	            return preStress;
            }
            set 
            {
	            preStress = value;
            }
        }
 
        [EntityAttribute]
				public IfcNormalisedRatioMeasure2X3 FrictionCoefficient
        {
            get
            {
	            return frictionCoefficient;
            }
            set 
            {
	            frictionCoefficient = value;
            }
        }
 
        [EntityAttribute]
				public IfcPositiveLengthMeasure2X3 AnchorageSlip
        {
            get
            {
	            return anchorageSlip;
            }
            set 
            {
	            anchorageSlip = value;
            }
        }
 
        [EntityAttribute]
				public IfcPositiveLengthMeasure2X3 MinCurvatureRadius
        {
            get
            {
	            return minCurvatureRadius;
            }
            set 
            {
	            minCurvatureRadius = value;
            }
        }
    }
}
