using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Linq;

    

    /// <summary>
    /// Definition from IAI: A property dependency relationship is provided to capture dependency between single or enumerated properties.
    /// 
    /// HISTORY New entity in IFC2x2.
    /// 
    /// 
    ///  EXAMPLE  As an example the stated dependency between the slope of a stair and its riser height and tread length is captured through this relationship. The slope would be the dependant property, while the riser height and tread length are the two depending properties.
    /// 
    ///  IfcPropertyDependencyRelationship defines a dependency between tow properties. In this case it does not mean, that a value of one property is taken from another property, it means that the nature of a property (for example its name and definition) 	depends on another property, resp. its value. From the viewpoint of a process, the property value has to be updated once one of the dependant properties is modified.
    /// 
    /// For IFC Release&nbsp;2x2, the relating property defines the dependency for this instance only (expression applies to this instance only). This is for example useful to define properties at the instance level that have to be checked for dependencies during the design phase. Based on this property definition process for updating information can be setup. For IFC Release&nbsp;2x3, the dependencies were extended to type level properties, i.e. assigned using the IfcRelDefinesByProperties relationship to IfcTypeObject instances (for specific property definitions in IFC1-4) or IfcRelDefinesByTemplate (for generic property definitions in IFC2x4).
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  Example
    /// 
    ///  property dependencies for curtain wall infill
    /// <pre>
    ///	        #6436= IFCPROPERTYSET('0RduUHA7PBnv1Tjl8KQbzo',$,'Features',$,(#6566,#6567,#6568)) ;
    /// 
    /// #6566= IFCPROPERTYENUMERATEDVALUE('orientation',$,(#8090),#62600) ;
    /// 
    /// #6567= IFCSIMPLEPROPERTYREFERENCE('coldform',$,#4007) ;
    /// 
    /// #6568= IFCSIMPLEPROPERTYREFERENCE('heatform',$,#4014) ;
    ///
    /// 
    ///  #7460 = IFCPROPERTYDEPENDENCYRELATIONSHIP($,$,'curvature format stated in infill pattern assembly property list',$,#6567,#6566) ;
    /// 
    ///  #7461 = IFCPROPERTYDEPENDENCYRELATIONSHIP($,$,'curvature format stated in infill pattern assembly property list',$,#6568,#6566) ;
    ///
    /// #4007= IFCPROPERTYENUMERATION('concave \X2\53D49459\X0\','select a curvature form for concave pieces of glass',(#4008,#4009,#4010),$) ;
    /// 
    /// #4014= IFCPROPERTYENUMERATION('convex \X2\51F850B9\X0\',$,(#4015,#4016,#4017),$) ;
    /// 
    /// #62600= IFCPROPERTYENUMERATION('cardinal_directions',$,(#8090,#8091,#8092,#8093),$) ;
    ///	        
    /// </pre>
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPropertyDependencyRelationship4 : IfcResourceLevelRelationship4
    {
        private IfcProperty4 _DependingProperty;
                
        /// <summary>
        /// The property depending on the dependant property. The depending property must be a simple property, enumerated property or a bounded property.
        /// </summary>
        
        [EntityAttribute()]
        public IfcProperty4 DependingProperty
        {
            get
            {
                return this._DependingProperty;
            }
            set
            {
                this._DependingProperty = value;
            }
        }
        
        private IfcProperty4 _DependantProperty;
                
        /// <summary>
        /// The property that is dependent on changes to the depending property. The dependant property must be a simple property, enumerated property or a bounded property.
        /// </summary>
        
        [EntityAttribute()]
        public IfcProperty4 DependantProperty
        {
            get
            {
                return this._DependantProperty;
            }
            set
            {
                this._DependantProperty = value;
            }
        }
        
        private IfcText4 _Expression;
                
        /// <summary>
        /// The expression providing the logic for the dependency relationship. The lexical grammer for the expression attribute is as defined in ISO/DIS 10303-11:1992 (E). Within this grammer all elements from, and the same role-defining attribute keywords as used by ECCO/Express, and in addition the term 'self' are allowed; instances of the types as defined by the DependingProperties (primitive attribute of type string) can be referenced, as well as instances of types as defined by DependantProperties. 
        /// 
        /// In the expression all instances of IfcPropertyDependencyRelationship need to be stated as 'self'; once bound to a pset definition or type declaration, the actually existing occurrences of depending properties and dependant properties pertaining to the respectively assigned property set or type declaration are referenced in the expression.
        /// </summary>
        
        [EntityAttribute()]
        public IfcText4 Expression
        {
            get
            {
                return this._Expression;
            }
            set
            {
                this._Expression = value;
            }
        }
    }
}
