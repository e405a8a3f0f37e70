using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An occupant is a person involved in the utilisation of an asset who is not involved in the design, construction
    ///  , operation or maintenance of that asset.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOccupant4X3 : IfcActor4X3
    {
        private IfcOccupantTypeEnum4X3? predefinedType;
        [EntityAttribute]
        public IfcOccupantTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
