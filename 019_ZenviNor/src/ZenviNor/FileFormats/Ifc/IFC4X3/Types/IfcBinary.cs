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
    /// EXPRESS Type: IfcBinary
    /// <para />[Required types: INTEGER]
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBinary : IIfcType
    {
        private long wrappedValue;

        #region Properties
        /// <summary>
        /// Value property.
        /// </summary>
        /// <value>The value.</value>
        /// <returns>Returns the wrapped value.</returns>
        public long Value
        {
            get { return this.wrappedValue; }
            set { this.wrappedValue = value; }
        }
        #endregion
    }
}
