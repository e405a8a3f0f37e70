namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // ReSharper disable once CheckNamespace
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Text.RegularExpressions;
    using FileFormats.Ifc.IFC2X3.Types;


    /// <summary>
    /// An edge that is bounded by existing vertices on a parent edge. It has the same semantic meaning as its parent, but it is more limited in extent.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSubedge2X3 : IfcEdge2X3 

    {
        private IfcEdge2X3 parentEdge; // IfcEdge

        /// <summary>
        /// The edge upon which this subedge lies and is bounded.
        /// </summary>
        [EntityAttribute]
        public IfcEdge2X3 ParentEdge
        {
            get { return this.parentEdge; }
            set { this.parentEdge = value; }
        }
    }
} // namespace
