using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    

    /// <summary>
    /// UsedIn: IfcRelDefinesByTemplate.RelatingTemplate.
    /// 
    ///  HISTORY: New entity in IFC2x4
    /// 
    ///  IfcPropertySetTemplate defines a template for capturing a specification that can be associated as a definition to an object through IfcRelDefinesByTemplate.
    /// 
    ///  It defines a set of property definition templates. For each implementer agreements can be developed, that define how the property set template - when bound to a specific IfcTypeObject - inherits into a predefined property set used for the type definition and all its occurrence. Whether also specific property set definitions are created, depends on the implementation agreement - whether the object occurrence is a specific or a soft object.
    /// 
    ///  For a MVD implementation of a property set template: TYPE and OCCURRENCE: MVD implementers may interpret the meaning of the information for their implementation depending on the relating object. If the relating object is of type IfcTypeObject, then this can be interpreted as a ('soft') type, otherwise as declaration of property set within the occurrence.
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  Example
    /// 
    ///  domestic toilet which cannot be combined with a towel radiator that is expressed during the verification clashes.
    /// <pre>
    ///	                #61189= IFCRELDEFINESBYTEMPLATE(#61190,#42,$,$,$,$,(#12885),#61191) ;
    /// 
    ///	          #12885= IFCPROPERTYSETTEMPLATE(#12886,#42,'CEN_ClashRestriction',$,.TYPE.,'IfcSanitaryTerminal',(#61192)) ;
    /// 
    ///	          #61192= IFCPROPERTYENUMERATEDVALUE('RelatedTo',$,(#28407,#28406),#10195) ;
    /// 
    ///	          #132485= IFCRELASSOCIATESCONSTRAINT(#132486,#42,$,$,(#127239),$,#132487) ;
    /// 
    ///	          #127239= IFCSANITARYTERMINALTYPE(#128121,#42,'Verenigd Wit Toilet',$,$,$,(#12885),$,$,$,.NOTDEFINED.) ;
    /// 
    ///	          #132509= IFCRELASSOCIATESCONSTRAINT(#132510,#42,$,$,(#132511),$,#132512) ;
    /// 
    ///	          #132511= IFCSPACEHEATERTYPE(#128140,#42,'ZQB Type 33 - 300x1600',$,$,$,(#13144),$,$,.NOTDEFINED.) ;
    /// 
    ///	          #43186= IFCRELCONNECTSSTRUCTURALMEMBER(#44523,#42,$,$,#128773,#28102,$,.NOTDEFINED.,.NOTDEFINED.,.NOTDEFINED.,$) ;
    /// 
    ///	          #44524= IFCRELASSIGNSTOPRODUCT(#44525,#42,$,$,(#128121),$,#44516) ;
    /// 
    ///	          #44529= IFCRELASSIGNSTOPRODUCT(#44530,#42,$,$,(#132511,#132509),$,#44516) ;
    /// 
    ///	          #44523= IFCRELASSIGNSTOGROUP(#44524,#42,$,$,(#43186),$,#44516) ;
    /// 
    ///	          #128121= IFCSANITARYTERMINAL(#128123,#42,'Verenigd Wit Toilet 1','External_id_W',$,#128122,#128124,$,$) ;
    /// 
    ///	          #128773= IFCBUILDINGELEMENTPROXY(#128775,#42,'CPG Element rechts buitenmuur','External_id_P',$,#128774,#128776,$,$,.NOTDEFINED.) ;
    /// 
    ///	          #132485= IFCRELASSOCIATESCONSTRAINT(#132486,#42,$,$,(#127225),$,#132487) ;
    /// 
    ///	          #132509= IFCRELASSOCIATESCONSTRAINT(#132510,#42,$,$,(#132484),$,#132512) ;
    /// 
    ///	          #132484= IFCSPACEHEATER(#128138,#42,'Handdoek Verwarming 1 (1)','External_id_PPT',$,#132482,#132513,$,$,.NOTDEFINED.) ;
    ///	        
    /// 
    ///	                #43186= IFCRELCONNECTSSTRUCTURALMEMBER(#44523,#42,$,$,#128773,#28102,$,.NOTDEFINED.,.NOTDEFINED.,.NOTDEFINED.,$) ;  
    ///           
    ///	                #44524= IFCRELASSIGNSTOPRODUCT(#44525,#42,$,$,(#128121),$,#44516) ;
    ///            
    ///	                #44529= IFCRELASSIGNSTOPRODUCT(#44530,#42,$,$,(#132511,#132509),$,#44516) ;
    /// </pre>
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertySetTemplate4 : IfcPropertyTemplateDefinition4
    {
        private System.Nullable<IfcPropertySetTemplateTypeEnum4> _TemplateType;
                
        /// <summary>
        /// Indicates the type of the template as defined through IfcPropertySetTemplateTypeEnum.
        /// </summary>
        
        [EntityAttribute()]
        public System.Nullable<IfcPropertySetTemplateTypeEnum4> TemplateType
        {
            get
            {
                return this._TemplateType;
            }
            set
            {
                this._TemplateType = value;
            }
        }
        
        private IfcIdentifier4 _ApplicableEntity;
                
        /// <summary>
        /// A reference to the entity type to which this property set definition is applicable to. It needs to be stated if the type of the property set template is either TYPE or OCCURRENCE. If not stated and the type is not given, it defaults to a TYPE definition. In case the ApplicableType of the property set template in turn defines a subtype of IfcObject that has a PredefinedType or ElementType defined, then the occurrence instances fitting to that template are those instances whose PredefinedType matches.
        /// </summary>
        
        [EntityAttribute()]
        public IfcIdentifier4 ApplicableEntity
        {
            get
            {
                return this._ApplicableEntity;
            }
            set
            {
                this._ApplicableEntity = value;
            }
        }
        
        private IfcCollection<IfcPropertyTemplate4> _HasPropertyTemplates = new IfcCollection<IfcPropertyTemplate4>();
                
        /// <summary>
        /// The list of property templates that are provided as part of a property set template.
        /// </summary>
        
        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcPropertyTemplate4))]
        public IfcCollection<IfcPropertyTemplate4> HasPropertyTemplates
        {
            get
            {
                return this._HasPropertyTemplates;
            }
            set
            {
                this._HasPropertyTemplates = value;
            }
        }
        
        
        private bool IsRelatingTemplateOf(IfcRelDefinesByTemplate4 inverse)
        {
            return inverse.RelatingTemplate != null && inverse.RelatingTemplate.Equals(this);
        }
    }
}
