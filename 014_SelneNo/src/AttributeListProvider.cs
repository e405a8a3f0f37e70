/*
 * Exposes the attributes of one target object through IAttributeProvider. Both GetAttributes
 * overloads forward to TypeHelper.djjz, and the overload without a type passes null as the
 * attribute type.
 */
using System;
using System.Collections.Generic;
[DataTagAttribute((System.Byte)0)]
[ByteValueAttribute((System.Byte)1)]
internal sealed class AttributeListProvider : IAttributeProvider {
    private readonly System.Object target;

    public AttributeListProvider(System.Object target) {
        // A null target is refused at construction through ArgumentGuard.
        ArgumentGuard.RequireNotNull(target, StringTable.GetString(1523574752));
        this.target = target;
    }

    public System.Collections.Generic.IList<System.Attribute> GetAttributes(System.Boolean inherit) {
        return TypeHelper.djjz(target, null, inherit);
    }

    public System.Collections.Generic.IList<System.Attribute> GetAttributes(System.Type attributeType, System.Boolean inherit) {
        return TypeHelper.djjz(target, attributeType, inherit);
    }
}
