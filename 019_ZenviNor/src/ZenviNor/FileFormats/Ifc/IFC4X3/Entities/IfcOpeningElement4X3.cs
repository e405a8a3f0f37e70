using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An opening element is a feature element that subtracts material from its host element.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOpeningElement4X3 : IfcFeatureElementSubtraction4X3
    {
        private IfcOpeningElementTypeEnum4X3? predefinedType;
        [EntityAttribute]
        public IfcOpeningElementTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        private bool IsRelatingOpeningOf(IfcRelFillsElement4X3 relationship)
        {
            return relationship.RelatingOpeningElement != null && relationship.RelatingOpeningElement.Equals(this);
        }
    }
}
