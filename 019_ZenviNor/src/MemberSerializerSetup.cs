/*
 * Configures a SerializationHelper. NodeBase5 is excluded except for one property, whose name
 * comes from a resource string, and the "_constants" field. For ContainerElement, the
 * "_objectPropertyValues" field is given AssignParents as a callback.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal sealed class MemberSerializerSetup
{
    private readonly SerializationHelper serializationHelper;

    internal MemberSerializerSetup()
    {
        this.serializationHelper = new SerializationHelper();
        this.serializationHelper.SetSettings(this.serializationHelper.GetSettings().Exclude<NodeBase5>()
            .IncludeProperties<NodeBase5>((PropertyInfo property) => property.Name == ResourceStrings2.GetString(-923422899))
            .IncludeFields<NodeBase5>((FieldInfo field) => field.Name == "_constants")
            .ConfigureFields<ContainerElement>((FieldInfo field) => field.Name == "_objectPropertyValues", this.AssignParents));
    }

    /// <summary>
    /// Sets each node's parent to the owning container; it returns silently when the owner is not a
    /// ContainerElement or the children are not a NodeBase5 list.
    /// </summary>
    private void AssignParents(object owner, object children)
    {
        ContainerElement container = owner as ContainerElement;
        if (container == null)
            return;
        List<NodeBase5> nodes = children as List<NodeBase5>;
        if (nodes == null)
            return;
        foreach (var item in nodes)
        {
            item.SetParent(container);
        }
    }
}
