using System;
using System.Linq;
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
    public class IfcGrid : IfcProduct
    {
        private IfcCollection<IfcGridAxis> _uAxes;
        private IfcCollection<IfcGridAxis> _vAxes;
        private IfcCollection<IfcGridAxis> _wAxes;
        private IfcGridTypeEnum? _predefinedType;

        [IfcAttribute, XmlSchemaTypeInfo(ItemType = typeof(IfcGridAxis))]
        public IfcCollection<IfcGridAxis> UAxes
        {
            get
            {
                return _uAxes;
            }
            set
            {
                _uAxes = value;
            }
        }

        [IfcAttribute, XmlSchemaTypeInfo(ItemType = typeof(IfcGridAxis))]
        public IfcCollection<IfcGridAxis> VAxes
        {
            get
            {
                return _vAxes;
            }
            set
            {
                _vAxes = value;
            }
        }

        [IfcAttribute, XmlSchemaTypeInfo(ItemType = typeof(IfcGridAxis))]
        public IfcCollection<IfcGridAxis> WAxes
        {
            get
            {
                return _wAxes;
            }
            set
            {
                _wAxes = value;
            }
        }

        [IfcAttribute]
        public IfcGridTypeEnum? PredefinedType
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

        private bool IsContainedIn(IfcRelContainedInSpatialStructure rcss)
        {
            if (rcss.RelatedElements == null) return false;
            return rcss.RelatedElements.Contains(this);
        }
    }
}
