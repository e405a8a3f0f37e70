using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcPropertyBoundedValue is a simple property with a numeric bounded value, the bounds can be
    /// defined with or without an associated unit.
    /// </para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyBoundedValue2X3 : IfcSimpleProperty2X3
    {
        private IfcValue2X3 upperBoundValue;
        private IfcValue2X3 lowerBoundValue;
        private IfcUnit2X3 unit;

        /// <summary>
        /// The upper bound value of the property
        /// </summary>
        [EntityAttribute]
        public IfcValue2X3 UpperBoundValue
        {
            get
            {
                return this.upperBoundValue;
            }
            set
            {
                this.upperBoundValue = value;
            }
        }

        /// <summary>
        /// The lower bound value of the property.
        /// </summary>
        [EntityAttribute]
        public IfcValue2X3 LowerBoundValue
        {
            get
            {
                return this.lowerBoundValue;
            }
            set
            {
                this.lowerBoundValue = value;
            }
        }

        /// <summary>
        /// The unit in which the bound values are being measured.
        /// </summary>
        [EntityAttribute]
        public IfcUnit2X3 Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
            }
        }
    }
}
