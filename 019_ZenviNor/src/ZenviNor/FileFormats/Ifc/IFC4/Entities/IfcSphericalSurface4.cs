namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    /// <summary>A spherical surface is defined by its radius.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSphericalSurface4 : IfcElementarySurface4
    {
        private IfcPositiveLengthMeasure4 m_radius;
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Radius
        {
            get
            {
                return this.m_radius;
            }
            set
            {
                this.m_radius = value;
            }
        }
    }
}
