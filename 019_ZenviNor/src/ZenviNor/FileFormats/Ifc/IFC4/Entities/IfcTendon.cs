using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC.EntityFactory;
using ZenviNor.FileFormats.Ifc.IFCCommon;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //HEADER-SETTINGS
    // PRIVATE
    //ENDHEADER
    /// <summary>
    /// Entity IfcTendon definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTendon : IfcReinforcingElement
    {
        private IfcTendonTypeEnum? _predefinedType;
        private IfcPositiveLengthMeasure _nominalDiameter;
        private IfcAreaMeasure _crossSectionArea;
        private IfcForceMeasure _tensionForce;
        private IfcPressureMeasure _preStress;
        private IfcNormalisedRatioMeasure _frictionCoefficient;
        private IfcPositiveLengthMeasure _anchorageSlip;
        private IfcPositiveLengthMeasure _minCurvatureRadius;
        /// <summary>
        /// Attribute PreDefinedType. 
        /// Predefined generic types for a Tendon that correspond to certain enumeration of the Tendon object. No predefined type exists.
        /// </summary>
        [zkb]
        public IfcTendonTypeEnum? PredefinedType
        {
            get 
   {
    return _predefinedType;
   }
            set 
   {
    _predefinedType = value;
   }
        }
 
        /// <summary>
        /// Attribute NominalDiameter. 
        /// diameter of the Tendon.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure NominalDiameter
        {
            get 
   {
    return _nominalDiameter;
   }
            set 
   {
    _nominalDiameter = value;
   }
        }
 
        /// <summary>
        /// Attribute CrossSectionArea. 
        /// nominal cross section area of the Tendon material.
        /// </summary>
        [zkb]
        public IfcAreaMeasure CrossSectionArea
        {
            get 
   {
    return _crossSectionArea;
   }
            set 
   {
    _crossSectionArea = value;
   }
        }
 
        /// <summary>
        /// Attribute TensionForce. 
        /// specified tension force for the tendon.
        /// </summary>
        [zkb]
        public IfcForceMeasure TensionForce
        {
            get 
   {
    return _tensionForce;
   }
            set 
   {
    _tensionForce = value;
   }
        }
 
        /// <summary>
        /// Attribute PreStress. 
        /// Amount of prestressing require for the tendon.
        /// </summary>
        [zkb]
        public IfcPressureMeasure PreStress
        {
            get 
   {
    return _preStress;
   }
            set 
   {
    _preStress = value;
   }
        }
 
        /// <summary>
        /// Attribute FrictionCoefficient. 
        /// Coefficient of friction.
        /// </summary>
        [zkb]
        public IfcNormalisedRatioMeasure FrictionCoefficient
        {
            get 
   {
    return _frictionCoefficient;
   }
            set 
   {
    _frictionCoefficient = value;
   }
        }
 
        /// <summary>
        /// Attribute AnchorageSlip. 
        /// Anchorage slip.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure AnchorageSlip
        {
            get 
   {
    return _anchorageSlip;
   }
            set 
   {
    _anchorageSlip = value;
   }
        }
 
        /// <summary>
        /// Attribute MinCurvatureRadius. 
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure MinCurvatureRadius
        {
            get 
   {
    return _minCurvatureRadius;
   }
            set 
   {
    _minCurvatureRadius = value;
   }
        }
    }
}
