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
    /// IfcPath
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPath : IfcTopologicalRepresentationItem
    {
        private IfcCollection<IfcOrientedEdge> edgeList;

        [IfcEntityMemberAttribute]
        [IfcAttribute(SelectType = typeof(IfcOrientedEdge))]
        public IfcCollection<IfcOrientedEdge> EdgeList
        {
            get
            {
                return this.edgeList;
            }

            set
            {
                this.edgeList = value;
            }
        }
    }
}
