/*
 * Base for sized items that carry a value of some runtime Type. Subclasses supply reading, writing
 * and a compatibility check against another descriptor, and the size goes to SizedItem.
 */
using System;
internal abstract class TypedDescriptorBase : SizedItem
{
    private Type valueType;
    public Type ValueType() {
        return this.valueType;
    }
    public void ValueType(Type value) {
        this.valueType = value;
    }
    public TypedDescriptorBase(int size) : base(size) {
    }
    public abstract object GetValue2();
    public abstract void SetValue(object value);
    public abstract bool IsCompatible(TypedDescriptorBase other);
}
