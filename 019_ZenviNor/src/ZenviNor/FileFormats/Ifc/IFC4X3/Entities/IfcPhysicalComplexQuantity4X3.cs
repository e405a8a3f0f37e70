using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PhysicalComplexQuantity</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPhysicalComplexQuantity4X3 : IfcPhysicalQuantity4X3
    {
        private IfcCollection<IfcPhysicalQuantity4X3> _hasQuantities;
        private IfcLabel4X3 _discrimination;
        private IfcLabel4X3 _quality;
        private IfcLabel4X3 _usage;

        /// <summary>HasQuantities attribute.</summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPhysicalQuantity4X3))]
        public IfcCollection<IfcPhysicalQuantity4X3> HasQuantities
        {
            get { return _hasQuantities; }
            set { _hasQuantities = value; }
        }

        /// <summary>Discrimination attribute.</summary>

        [EntityAttribute]
        public IfcLabel4X3 Discrimination
        {
            get { return _discrimination; }
            set { _discrimination = value; }
        }

        /// <summary>Quality attribute.</summary>

        [EntityAttribute]
        public IfcLabel4X3 Quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        /// <summary>Usage attribute.</summary>

        [EntityAttribute]
        public IfcLabel4X3 Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }
    }
}
