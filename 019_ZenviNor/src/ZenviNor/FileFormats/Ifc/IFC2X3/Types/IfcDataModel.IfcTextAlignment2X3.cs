using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// comment: must be one of 'LEFT','CENTRE','RIGHT'
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcTextAlignment2X3 : IIfcType
    {
        private string storedValue;

        public string Value { get => storedValue; set => storedValue = value; }
    }
}
