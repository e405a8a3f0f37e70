namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFixedReferenceSweptAreaSolid4X3 : IfcDirectrixCurveSweptAreaSolid4X3
    {
            private IfcDirection4X3 _fixedReference;

        /// <summary>
        ///  FixedReference : OPTIONAL : IfcDirection
        /// </summary>
        [EntityAttribute]
        public IfcDirection4X3 FixedReference
        {
            get
            {
                return _fixedReference;
            }

            set
            {
                _fixedReference = value;
            }
        }
    }
}
