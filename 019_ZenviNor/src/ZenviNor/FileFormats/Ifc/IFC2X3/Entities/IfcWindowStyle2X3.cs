using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Lookup Documentation: A window style is a predefined type that describes common attributes shared by occurrences of windows
    /// NOTE	 Various subsets and combinations of window style constructions and operation types define standard window system types such as metal casements window systems and aluminum sliding window systems
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowStyle2X3 :  IfcTypeProduct2X3
    {
        private System.Nullable<IfcWindowStyleConstructionEnum2X3> constructionType;		//OPTIONAL IfcWindowStyleConstructionType
        private System.Nullable<IfcWindowStyleOperationEnum2X3> operationType;		//OPTIONAL IfcWindowStyleOperation
        private bool parameterTakesPrecedence;		//BOOLEAN
        private bool sizeable;		//BOOLEAN

        /// <summary>
        /// Whether window parameters defined at the style take precedence or whether these are defined at the window occurrence level
        /// </summary>
        [EntityAttribute]
        public bool ParameterTakesPrecedence
        {
            get { return this.parameterTakesPrecedence; }
            set { this.parameterTakesPrecedence = value; }
        }

        /// <summary>
        /// Whether the window can be sized to accommodate varying geometric parameters; for example a window may have a maximum and minimum size or have a fixed aspect ratio
        /// Set False to indicate that the style does not support alternate-sizing
        /// </summary>
        [EntityAttribute]
        public bool Sizeable
        {
            get { return this.sizeable; }
            set { this.sizeable = value; }
        }

        [EntityAttribute]
        public System.Nullable<IfcWindowStyleConstructionEnum2X3> ConstructionType
        {
            get { return this.constructionType; }
            set { this.constructionType = value; }
        }

        [EntityAttribute]
        public System.Nullable<IfcWindowStyleOperationEnum2X3> OperationType
        {
            get { return this.operationType; }
            set { this.operationType = value; }
        }
    }
}
