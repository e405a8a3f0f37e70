/*
 * Holds descriptive labels, representation contexts and a unit assignment for a context object. It
 * also has two private checks that test whether a given relationship points at this instance. Both
 * checks return false when the relationship's link is null rather than throwing. The relationship
 * argument itself must be non-null, or the first member access throws.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcContext4X3 :IfcObjectDefinition4X3
    {

        private IFC4X3.Types.IfcLabel4X3 gczw;
        [EntityAttribute]
        public new IFC4X3.Types.IfcLabel4X3 ObjectType { get { return this.@gczw; } set { this.@gczw = value; } }
        private IFC4X3.Types.IfcLabel4X3 gczx;
        [EntityAttribute]
        public IFC4X3.Types.IfcLabel4X3 LongName { get { return this.@gczx; } set { this.@gczx = value; } }
        private IFC4X3.Types.IfcLabel4X3 gczy;
        [EntityAttribute]
        public IFC4X3.Types.IfcLabel4X3 Phase { get { return this.@gczy; } set { this.@gczy = value; } }
        /// <summary>
        /// The collection is created with the object, so RepresentationContexts is non-null until
        /// null is assigned through the setter.
        /// </summary>
        private IfcCollection<IfcRepresentationContext4X3> gczz = new IfcCollection<IfcRepresentationContext4X3>(0, null);
        [EntityAttribute, TypeReference(TargetType = typeof(IfcRepresentationContext4X3))]
        public IfcCollection<IfcRepresentationContext4X3> RepresentationContexts { get { return this.@gczz; } set { this.@gczz = value; } }
        private IfcUnitAssignment4X3 gdaa;
        [EntityAttribute]
        public IfcUnitAssignment4X3 UnitsInContext { get { return this.@gdaa; } set { this.@gdaa = value; } }



        /// <summary>
        /// Returns true only when RelatedObjects holds this instance, as decided by that
        /// collection's Contains. For example, a list [A, this] gives true, while a list [A] or a
        /// null list gives false.
        /// </summary>
        bool RelatedObjectsIn(IfcRelDefinesByProperties4X3 oRelDef)
        {
            if(!( oRelDef.RelatedObjects == null))
            {
                return (oRelDef.RelatedObjects.Contains(this));
            }
            return false;
        }

        bool RelatingContextIn(IfcRelDeclares4X3 oRelDeclares)
        {
            // The cast to object makes this a plain reference null test that bypasses any ==
            // operator the property type defines.
            if(!((object)oRelDeclares.RelatingContext == null))
            {
                // The answer follows whatever Equals the relating context's type implements, not
                // necessarily reference identity.
                return (oRelDeclares.RelatingContext.Equals(this));
            }
            return false;
        }


    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
