namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Dynamic;
    using System.Linq.Expressions;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyle4X3 : IfcPresentationStyle4X3
    {
            private IfcCollection<IfcFillStyleSelect4X3> _fillStyles;
            private IfcBoolean4X3 _modelOrDraughting;

        /// <summary>
        ///  FillStyles : SET [1:?] OF IfcFillStyleSelect
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcFillStyleSelect4X3))]
        public IfcCollection<IfcFillStyleSelect4X3> FillStyles
        {
            get
            {
                return _fillStyles;
            }

            set
            {
                _fillStyles = value;
            }
        }


        /// <summary>
        ///  ModelOrDraughting : OPTIONAL : IfcBoolean
        /// </summary>
        [EntityAttribute]
        public IfcBoolean4X3 ModelOrDraughting
        {
            get
            {
                return _modelOrDraughting;
            }

            set
            {
                _modelOrDraughting = value;
            }
        }
    }
}
