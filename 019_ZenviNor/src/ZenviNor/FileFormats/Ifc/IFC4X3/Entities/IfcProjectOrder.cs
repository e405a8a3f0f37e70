using IfcProjectOrderTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectOrderTypeEnum;
using IfcText = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText;
using IfcLabel = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: IfcProjectOrder refers to a request to control a project which may be defined by an instance of IfcProject by making use of IfcProjectOrderRecord. A project order could, for example, be:
    ///  a) an order for a project program as predefined process
    ///  b) an order for estimation of construction cost
    ///  c) an order for construction permissions
    /// 
    /// HISTORY: New entity in IFC Release 2.0.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectOrder : IfcControl
    {
        /// <summary>
        /// Nullable, so an order with no predefined type stays null rather than taking the enum's
        /// first member.
        /// </summary>
        private IfcProjectOrderTypeEnum? __predefinedType;
        private IfcLabel __status;
        private IfcText __longDescription;
        /// <summary>
        /// Definition from IFC4X3: 
        /// The predefined types of project order that are pre-defined in IfcProjectOrderTypeEnum.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcProjectOrderTypeEnum? PredefinedType
        {
            get => __predefinedType;
            set => __predefinedType = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Status of the project order, e.g. to indicate project order is active or inactive.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcLabel Status
        {
            get => __status;
            set => __status = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// A longer description of the role and the scope of this project order, possibly including constraints for the handling of the project order.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcText LongDescription
        {
            get => __longDescription;
            set => __longDescription = value;
        }
    }
}
