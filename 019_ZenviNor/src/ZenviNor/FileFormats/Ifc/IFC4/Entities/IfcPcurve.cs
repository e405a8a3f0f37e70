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
    /// IfcPcurve
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPcurve : IfcCurve
    {
        private IfcSurface basisSurface;
        private IfcCurve referenceCurve;

        [IfcEntityMemberAttribute]
        public IfcSurface BasisSurface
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

        [IfcEntityMemberAttribute]
        public IfcCurve ReferenceCurve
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
