/*
 * Holds a reflected field, an owner object and a flag, all fixed at construction; GetConstantValue
 * returns the stored owner object itself and IsOptional returns the flag.
 */
using System.Reflection;

internal sealed class FieldBinding
{
    private readonly FieldInfo fieldInfo;
    private readonly object fieldOwner;
    private readonly bool isArrayElement;

    public FieldBinding(FieldInfo fieldInfo, object fieldOwner, bool isArrayElement)
    {
        this.fieldInfo = fieldInfo;
        this.fieldOwner = fieldOwner;
        this.isArrayElement = isArrayElement;
    }

    public FieldInfo GetFieldInfo()
    {
        return this.fieldInfo;
    }

    public object GetConstantValue()
    {
        return this.fieldOwner;
    }

    public bool IsOptional()
    {
        return this.isArrayElement;
    }
}
