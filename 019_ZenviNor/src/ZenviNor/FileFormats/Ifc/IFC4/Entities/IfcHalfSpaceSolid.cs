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
    public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IIfcBoundingBox, IIfcCsgPrimitive, ISweptAreaSolid, IIfcEntity, IDrawingEntity
    {
        private IfcSurface _baseSurface;
        private IfcBoolean _agreementFlag;

        [IfcAttribute]
        public IfcSurface BaseSurface
        {
            get
            {
                return _baseSurface;
            }
            set
            {
                _baseSurface = value;
            }
        }

        [IfcAttribute]
        public IfcBoolean AgreementFlag
        {
            get
            {
                return _agreementFlag;
            }
            set
            {
                _agreementFlag = value;
            }
        }
    }
}
