using System;
using System.Linq;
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
    /// Entity IfcTendonType definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcTendonType : IfcReinforcingElementType
    {
        private IfcTendonTypeEnum? _predefinedType;
        private IfcPositiveLengthMeasure _nominalDiameter;
        private IfcAreaMeasure _crossSectionArea;
        private IfcPositiveLengthMeasure _sheathDiameter;
        /// <summary>
        /// Attribute PredefinedType. 
        /// Identifies the pre-defined types of a tendon from which the type required may be set. 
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
        /// Diameter of the tendon.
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
        /// Cross sectional area of the tendon material.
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
        /// Attribute SheathDiameter. 
        /// Diameter of the tendon sheath.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure SheathDiameter
        {
            get 
   {
    return _sheathDiameter;
   }
            set 
   {
    _sheathDiameter = value;
   }
        }
    }
}
