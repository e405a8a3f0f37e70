using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// An Action Request is used to formally request action upon a specific product or grouping of product.
    ///
    /// Forward inverse relationships:
    /// 
    /// This entity references other entities by an inverse attribute. Those forward inverse relationships are
    /// defined on the respective entity:
    /// 
    /// IfcProject (via IfcRelDeclares)
    /// IfcProject (via IfcRelAggregates)
    /// IfcGroup (via IfcRelAssignsToGroup)
    /// IfcObject (via IfcRelAssignsToProcess)
    /// IfcTask (via IfcRelAssignsToProcess)
    /// IfcProduct (via IfcRelAssignsToProduct)
    /// IfcResource (via IfcRelAssignsToResource)
    ///
    /// IFC definition (from IFC4X3_RC2):
    /// an action request is a directive that something is required to be developed, changed, inspected, approved or
    /// performed. It may
    /// 
    /// have preconditions and constraints
    /// specify inactions
    /// 
    /// Pset_ActionRequestCommon is a common property set to load an action request.
    ///
    ///
    /// definition from IFC4.3: An action request is a directive that something is required to be developed,
    /// changed, inspected, approved or performed. It may
    /// 
    /// have preconditions and constraints
    /// specify inactions
    /// 
    /// 
    ///
    /// HISTORY: New entity in IFC 4
    ///
    /// Definition from IAI: An 'ActionRequest' is a formal expression (in text or human/machine readable form)
    /// that an action has been requested
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActionRequest4 : IfcControl4
    {
        private IfcActionRequestTypeEnum4? predefinedType;
        private Types.IfcLabel4 status;
        private Types.IfcText4 longDescription;

        /// <summary>
        /// HISTORY: New entity in IFC4
        ///
        /// Optionally allows to further subtype 
        /// the type of action request 
        /// through a enumerator list.
        /// Note that this list might be extended 
        /// by property enumerations 
        /// in local projects.
        ///
        /// Attribute Definition from IAI: 
        /// Predefined type of action request, 
        /// applicable to the type of an action request.
        /// </summary>
        [EntityAttribute]
        public IfcActionRequestTypeEnum4? PredefinedType { get => predefinedType; set => predefinedType = value; }
        /// <summary>
        /// The status attribute optionally provide the current status of the action request.
        ///
        /// HISTORY: New entity in IFC4
        ///
        ///
        /// Definition from IAI: User defined status of action request, applicable to the current state of
        /// an action request
        /// </summary>
        [EntityAttribute]
        public Types.IfcLabel4 Status { get => status; set => status = value; }
        /// <summary>
        /// The LongDescription attribute optionally provides a long description (note) of an action type.
        ///
        /// 
        /// Definition from IAI: Textual description of action type.
        /// </summary>
        [EntityAttribute]
        public IfcText4 LongDescription { get => longDescription; set => longDescription = value; }
    }
}
