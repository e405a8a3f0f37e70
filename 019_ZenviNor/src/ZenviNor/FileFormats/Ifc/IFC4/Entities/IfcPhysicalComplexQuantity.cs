namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPhysicalComplexQuantity
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
    {
        private IfcCollection<IfcPhysicalQuantity> hasQuantities;
        private IfcLabel discrimination;
        private IfcLabel quality;
        private IfcLabel usage;

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcPhysicalQuantity))]
        public IfcCollection<IfcPhysicalQuantity> HasQuantities
        {
            get
            {
                return this.hasQuantities;
            }

            set
            {
                this.hasQuantities = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcLabel Discrimination
        {
            get
            {
                return this.discrimination;
            }

            set
            {
                this.discrimination = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcLabel Quality
        {
            get
            {
                return this.quality;
            }

            set
            {
                this.quality = value;
            }
        }

        [IfcEntityMemberAttribute]
        public IfcLabel Usage
        {
            get
            {
                return this.usage;
            }

            set
            {
                this.usage = value;
            }
        }
    }
}
