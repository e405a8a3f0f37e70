using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReinforcingElement
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcReinforcingElement : IfcElementComponent
    {

        private IfcLabel steelGrade;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL IfcLabel
        /// </summary>
        [Order]
        public IfcLabel SteelGrade
        {
            get
            {
                return this.steelGrade;
            }
            set
            {
                steelGrade = value;
            }
        }

    } // end IfcReinforcingElement   
}
