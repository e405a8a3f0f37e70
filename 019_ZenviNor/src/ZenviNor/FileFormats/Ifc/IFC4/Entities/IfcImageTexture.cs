using ZenviNor.FileFormats.Ifc.IfcToolBox.BasicTypes;
using ZenviNor.FileFormats.Ifc.MemoryManagment;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // This code was generated using the IfcDataModelGenerator 
    // Any changes made to this file will be lost if the code is regenerated. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcImageTexture : IfcSurfaceTexture
    {
        private IfcURIReference _uRLReference;

        [IfcAttribute]
        public IfcURIReference URLReference
        {
            get
            {
                return _uRLReference;
            }
            set
            {
                _uRLReference = value;
            }
        }
    }
}
