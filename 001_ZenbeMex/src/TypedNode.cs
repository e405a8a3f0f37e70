/*
 * Abstract node that stores an element Type through a getter and setter overload. Subclasses
 * supply value access and SetFrom, which takes another TypedNode and returns a bool.
 */
using System;

internal abstract class TypedNode : NodeBase3 {
    private Type elementType;
    public abstract object GetValue();
    public abstract void SetValue(object value);
    public abstract bool SetFrom(TypedNode other);
    public TypedNode(int kind) : base(kind) {
    }
    public Type ElementType() {
        return this.elementType;
    }
    public void ElementType(Type value) {
        this.elementType = value;
    }
}
