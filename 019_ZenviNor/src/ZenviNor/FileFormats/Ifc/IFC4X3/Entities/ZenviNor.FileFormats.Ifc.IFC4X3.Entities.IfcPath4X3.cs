namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPath.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPath4X3 : IfcTopologicalRepresentationItem4X3
    {
        private IfcCollection<IfcOrientedEdge4X3> edgeList;

        /// <summary>
        /// Gets or sets the EdgeList property value.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcOrientedEdge4X3))]
        public IfcCollection<IfcOrientedEdge4X3> EdgeList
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
