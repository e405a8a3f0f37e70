namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcContextDependentUnit2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcContextDependentUnit2X3 : IfcNamedUnit2X3
    {
        private IfcLabel2X3 name;

        /// <summary>
        /// The attribute class Name
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
