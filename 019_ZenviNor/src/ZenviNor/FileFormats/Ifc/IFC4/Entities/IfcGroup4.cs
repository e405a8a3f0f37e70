namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>4.2.1.2  IfcGroup v4.0.2.1</para>
    /// <para>The generalization of different types of groups, i.e. any group of elements within a project, that are created by a common reason (e.g. an assignment to the group), which does not relate to other aspects (e.g. function, products, i.e. may not cross aggregation boundaries). The subclasses of the generalized group indicate the reason why the group has been created.</para>
    /// 
    /// <para>The IfcGroup is a generalization mainly used to abstract from the reason that causes the group to be created, for which a system (process dependent) or product based grouping could exist. A generally valid set of property sets could be attached to this group type, while other properties of the group are defined by specializations of this type.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcGroup
    ///   SUPERTYPE OF (ONEOF(IfcCivilElement, IfcCondition, IfcSystem, IfcZone))
    ///   SUBTYPE OF (IfcObject);
    /// END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcGroup4 : IfcObject4
    {
        #region IfcRelAssignsToGroup predicates

        private bool IsRelatingGroupOf(IfcRelAssignsToGroup4 relation)
        {
            if (relation.RelatingGroup != null && relation.RelatingGroup.Equals(this))
                return true;
            return false;
        }

        #endregion
    }
}
