using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceCurveSweptAreaSolid : IfcSweptAreaSolid
    {
        private IfcCurve directrix;
        private IfcParameterValue startParam;
        private IfcParameterValue endParam;
        private IfcSurface referenceSurface;
        [IfcAttribute]
        public IfcCurve Directrix
        {
            get
            {
                return this.directrix;
            }

            set
            {
                this.directrix = value;
            }
        }

        [IfcAttribute]
        public IfcParameterValue StartParam
        {
            get
            {
                return this.startParam;
            }

            set
            {
                this.startParam = value;
            }
        }

        [IfcAttribute]
        public IfcParameterValue EndParam
        {
            get
            {
                return this.endParam;
            }

            set
            {
                this.endParam = value;
            }
        }

        [IfcAttribute]
        public IfcSurface ReferenceSurface
        {
            get
            {
                return this.referenceSurface;
            }

            set
            {
                this.referenceSurface = value;
            }
        }
    }
}
