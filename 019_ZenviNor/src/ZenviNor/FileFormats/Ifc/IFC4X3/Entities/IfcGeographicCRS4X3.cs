namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeographicCRS4X3 : IfcCoordinateReferenceSystem4X3
    {
            private IfcIdentifier4X3 _primeMeridian;
            private IfcNamedUnit4X3 _angleUnit;
            private IfcNamedUnit4X3 _heightUnit;

        /// <summary>
        ///  PrimeMeridian : IfcIdentifier
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 PrimeMeridian
        {
            get
            {
                return _primeMeridian;
            }

            set
            {
                _primeMeridian = value;
            }
        }


        /// <summary>
        ///  AngleUnit : OPTIONAL : IfcNamedUnit
        /// </summary>
        [EntityAttribute]
        public IfcNamedUnit4X3 AngleUnit
        {
            get
            {
                return _angleUnit;
            }

            set
            {
                _angleUnit = value;
            }
        }


        /// <summary>
        ///  HeightUnit : OPTIONAL : IfcNamedUnit
        /// </summary>
        [EntityAttribute]
        public IfcNamedUnit4X3 HeightUnit
        {
            get
            {
                return _heightUnit;
            }

            set
            {
                _heightUnit = value;
            }
        }
    }
}
