using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurrencyRelationship
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurrencyRelationship : IfcEntityBase
    {
        /// <summary>Retrieves Attribute RelatingMonetaryUnit, type = IfcMonetaryUnit</summary>
        [IfcAttribute] 
        public IfcMonetaryUnit RelatingMonetaryUnit
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute RelatedMonetaryUnit, type = IfcMonetaryUnit</summary>
        [IfcAttribute] 
        public IfcMonetaryUnit RelatedMonetaryUnit
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute ExchangeRate, type = IfcPositiveRatioMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveRatioMeasure ExchangeRate
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute RateDateTime, type = IfcDateAndTime</summary>
        [IfcAttribute] 
        public IfcDateAndTime RateDateTime
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute RateSource, type = IfcLibraryInformation</summary>
        [IfcAttribute] 
        public IfcLibraryInformation RateSource
        {
            get;
            set;
        }
    }
}
