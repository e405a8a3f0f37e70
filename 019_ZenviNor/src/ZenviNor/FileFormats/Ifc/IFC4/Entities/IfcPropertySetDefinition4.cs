using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Linq;

    

    /// <summary>
    /// UsedIn: IfcTypeObject.HasPropertySets | IfcRelDefinesByTemplate.RelatedPropertySets | IfcRelDefinesByProperties.RelatingPropertyDefinition.
    /// 
    ///  HISTORY: New entity in IFC2x2
    /// 
    ///  IfcPropertySetDefinition defines the root class from which property sets can be defined. Property sets are a collection of IfcSimpleProperty instances.
    /// 
    ///  IfcPropertySetDefinition assigns defined property sets to any IFC objects.  In particular they can be assigned to types (IfcTypeObject); in this case the property set becomes a soft type, i.e. all objects occurrencing of that type will also inherit the property sets defined at the type level. A property set (or a soft type respectively) may also be defined through a property set template, i.e. defining a semantic definition per object instance. In that case the property set templates are bound to the objects through a (soft) type, and the property set within the type is then inheriting the defining property set templates. Nevertheless, the resulting hierarchy is a single hierarchy by using sub-typing to define property sets per object instance.
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  Example
    /// 
    ///  property set for a specific wall object:
    /// <pre>
    ///	        #11416= IFCRELDEFINESBYPROPERTIES('3K2nw3dz19F9FsxpFy1aSB',$,$,$,(#1208),#11734) ;
    /// 
    /// #11734= IFCPROPERTYSET('1F3d9XIaL4LPQVGK0GaT0F',$,'Specific_Collab',$,(#11735)) ;
    /// 
    /// 	       #11735= IFCPROPERTYSINGLEVALUE('IsExternal',$,IFCBOOLEAN(.F.),$) ;
    /// 
    /// </pre>
    /// 
    /// 
    /// 
    ///  Example
    /// 
    ///  property set for a wall type (soft type, type declaration):
    /// <pre>
    ///	        #12303= IFCPROPERTYSET('2y1eS$uCz6PPS3ulNTGdIX',$,'ModelCheck_Collab',$,(#118991)) ;
    /// 
    ///		         #118991= IFCPROPERTYENUMERATEDVALUE('CN_ModelCheck',$,(#88549),#96954) ;
    /// </pre>
    /// 
    /// 
    /// 
    ///  Example
    /// 
    ///  property set templates for a wall type (template definition of soft type)
    /// <pre>
    ///	          #59351= IFCRELDEFINESBYTEMPLATE('0WBJ6HD7n0$wI95xzB$fNs',$,$,$,$,$,(#59352),#15606) ;
    /// 
    /// 	       #59352= IFCPROPERTYSETTEMPLATE('2hIiWFrsPEsei8gHz7f68j',$,'ModelCheck_Collab',$,.TYPEINSTANCE.,'IfcWallType',(#59353)) ;
    /// 
    /// 		         #59353= IFCPROPERTYENUMERATEDVALUE('CN_ModelCheck',$,(#33358),#33212) ;
    /// 
    /// 	            #15606= IFCWALLTYPE('0kgH7jUhH9GfRim3eSFiuv',$,'ACME,M50-A2,MetalStud_50_600_75_Gyps',$,$,$,$,$) ;
    /// 
    /// 		         #15924= IFCRELDEFINESBYTYPE('2LP2IfzaP3Tfmj5SNZbszl',$,$,$,(#1146),#15606) ;
    /// 
    /// </pre>
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPropertySetDefinition4 : IfcPropertyDefinition4
    {
        
        
        private bool IsPropertySetOf(IfcTypeObject4 inverse)
        {
            return inverse.HasPropertySets != null && inverse.HasPropertySets.Contains(this);
        }
        private bool IsRelatedByTemplate(IfcRelDefinesByTemplate4 inverse)
        {
            return inverse.RelatedPropertySets != null && inverse.RelatedPropertySets.Contains(this);
        }
        private bool IsRelatingDefinitionOf(IfcRelDefinesByProperties4 inverse)
        {
            return inverse.RelatingPropertyDefinition != null && inverse.RelatingPropertyDefinition.Equals(this);
        }
    }
}
