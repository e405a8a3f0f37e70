using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// UsedIn: IfcRelDefinesByProperties.RelatingPropertyDefinition.
    /// 
    ///  HISTORY: New entity in IFC2x2
    /// 
    ///  IfcPropertySet collects a set of properties and allows associating them to objects. The IfcRelDefinesbyProperties relationship associates an instance of IfcPropertySet with one or more instances of IfcObject.
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  EXAMPLE  One example for a property set would be the definition of a property set describing the thermal properties of a certain material (for example concrete):
    /// <ul>
    /// <li>2.8 OKW thermal resistance</li>
    /// <li>2.8 OKW heat storage capacity</li>
    /// <li>2.8 OKW thermal conductivity</li>
    /// <li>2.8 OKW coefficient of linear heat expansion</li>
    /// </ul>
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertySet4 : IfcPropertySetDefinition4
    {
        private IfcCollection<IfcProperty4> _HasProperties = new IfcCollection<IfcProperty4>();
                
        /// <summary>
        /// The properties that are assigned to the occurrence. Specific properties are owned by an IfcPropertySet, soft properties are owned by the (soft) type of the property set.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcProperty4))]
        public IfcCollection<IfcProperty4> HasProperties
        {
            get
            {
                return this._HasProperties;
            }
            set
            {
                this._HasProperties = value;
            }
        }
    }
}
