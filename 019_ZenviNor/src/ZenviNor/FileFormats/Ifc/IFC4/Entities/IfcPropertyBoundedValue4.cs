using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// BINARY? --- Any.  UsedIn: IfcPropertyBoundedValue.
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyBoundedValue4 : IfcSimpleProperty4
    {
        private IfcValue4 _UpperBoundValue;
                
        /// <summary>
        /// A representation of the bounding value. For instance if ValueType is "IfcVolumeMeasure", then a specific volume measure value can be given to indicate that this is the maximum value for that instance.
        /// </summary>
        
        [EntityAttribute()]
        public IfcValue4 UpperBoundValue
        {
            get
            {
                return this._UpperBoundValue;
            }
            set
            {
                this._UpperBoundValue = value;
            }
        }
        
        private IfcValue4 _LowerBoundValue;
                
        /// <summary>
        /// A representation of the bounding value. For instance if ValueType is "IfcVolumeMeasure", then a specific volume measure value can be given to indicate that this is the minimum value for that instance.
        /// </summary>
        
        [EntityAttribute()]
        public IfcValue4 LowerBoundValue
        {
            get
            {
                return this._LowerBoundValue;
            }
            set
            {
                this._LowerBoundValue = value;
            }
        }
        
        private IfcUnit4 _Unit;
                
        /// <summary>
        /// The unit of the nominal value. If not provided the unit will default to project units per its unit type.
        /// </summary>
        
        [EntityAttribute()]
        public IfcUnit4 Unit
        {
            get
            {
                return this._Unit;
            }
            set
            {
                this._Unit = value;
            }
        }
        
        private IfcValue4 _SetPointValue;
                
        /// <summary>
        /// A representation of a value that is not within the range, as defined by the bounds. For instance if ValueType is "IfcElectricCurrentMeasure", then a specific current value can be given in addition to the range to indicate that this should not be used.
        /// </summary>
        
        [EntityAttribute()]
        public IfcValue4 SetPointValue
        {
            get
            {
                return this._SetPointValue;
            }
            set
            {
                this._SetPointValue = value;
            }
        }
    }
}
