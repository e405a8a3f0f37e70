using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Codegen;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.Platform;
using ZenviNor.FileFormats.Ifc.Session;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary>
    /// EXPRESS Type: IfcBoolean
    /// <para />[Required types: BOOLEAN]
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoolean : IIfcType
    {
        private bool wrappedValue;

        #region Properties
        /// <summary>
        /// Value property.
        /// </summary>
        /// <value>The value.</value>
        /// <returns>Returns the wrapped value.</returns>
        public bool Value
        {
            get { return this.wrappedValue; }
            set { this.wrappedValue = value; }
        }
        #endregion
    }
}
