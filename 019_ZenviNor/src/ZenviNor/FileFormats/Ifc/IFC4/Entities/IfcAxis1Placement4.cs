namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAxis1Placement
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis1Placement4 : IfcPlacement4
    {
        private IfcDirection4 axis;
        /// <summary>
        /// The direction of the Z axis of the local coordinate system, i.e. the placement location constitutes the  origin of the local coordinate system of dimension 1.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 Axis
        {
            get { return axis; }
            set { axis = value; }
        }
        
        
    }
}
