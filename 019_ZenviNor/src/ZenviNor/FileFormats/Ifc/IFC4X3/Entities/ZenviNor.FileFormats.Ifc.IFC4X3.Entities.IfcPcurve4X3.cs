namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPcurve.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPcurve4X3 : IfcCurve4X3
    {
        private IfcSurface4X3 basisSurface;

        private IfcCurve4X3 referenceCurve;

        /// <summary>
        /// Gets or sets the BasisSurface property value.
        /// </summary>
        [EntityAttribute]
        public IfcSurface4X3 BasisSurface
        {
            get
            {
                return this.basisSurface;
            }
            set
            {
                this.basisSurface = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ReferenceCurve property value.
        /// </summary>
        [EntityAttribute]
        public IfcCurve4X3 ReferenceCurve
        {
            get
            {
                return this.referenceCurve;
            }
            set
            {
                this.referenceCurve = value;
            }
        }
    }
}
