/*
 * Variant that holds a boxed value type or null. The constructor and SetBoxedValue reject any
 * non-null reference-type object with ArgumentException. Assign first takes the other variant's
 * version, then picks a path by its ItemsCount: 0 is read as another ValueWrapper, 5 as an
 * ObjectValue, and anything else through Value().
 */
using System;
using System.Reflection;

internal sealed class ValueWrapper : Variant
{
    private object _instance;

    public ValueWrapper(object instance)
    {
        if (instance != null && !(instance is ValueType))
            throw new ArgumentException();
        _instance = instance;
    }

    public object GetBoxedValue()
    {
        return _instance;
    }

    public void SetBoxedValue(object instance)
    {
        if (instance != null && !(instance is ValueType))
            throw new ArgumentException();
        _instance = instance;
    }

    public override object Value()
    {
        return this.GetBoxedValue();
    }

    public override void SetValue2(object value)
    {
        this.SetBoxedValue(value);
    }

    /// <summary>
    /// Returning 0 is what makes Assign cast another variant to ValueWrapper. Any Variant reporting
    /// 0 that is not a ValueWrapper would fail that cast with InvalidCastException.
    /// </summary>
    public override int ItemsCount
    {
        get { return 0; }
    }

    public override Variant Assign(Variant state)
    {
        this.SetVersion(state.GetVersion());
        switch (state.ItemsCount)
        {
            case 0:
                // copy state from original object to this object
                if (this.GetBoxedValue() != null)
                {
                    object instance = ((ValueWrapper) state).GetBoxedValue();
                    Type instanceType = this.GetBoxedValue().GetType();
                    // For a struct that is not primitive or an enum, fields are copied by
                    // reflection into the existing box, so anything holding that box sees the new
                    // values. An int or an enum value is replaced outright instead.
                    if (instance != null && !instanceType.IsPrimitive && !instanceType.IsEnum &&
                        instanceType.IsAssignableFrom(instance.GetType()))
                    {
                        FieldInfo[] fieldInfos = instanceType.GetFields(
                            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public |
                            BindingFlags.FlattenHierarchy | BindingFlags.SetField | BindingFlags.GetField);
                        foreach (FieldInfo fieldInfo in fieldInfos)
                        {
                            fieldInfo.SetValue(this.GetBoxedValue(), fieldInfo.GetValue(instance));
                        }
                    }
                    else
                    {
                        this.SetBoxedValue(instance);
                    }
                }
                else
                {
                    this.SetBoxedValue(((ValueWrapper) state).GetBoxedValue());
                }
                break;
            case 5:
                this.SetBoxedValue(((ObjectValue) state).Value());
                break;
            default:
                this.SetBoxedValue(state.Value());
                break;
        }

        return this;
    }

    public override Variant Clone()
    {
        // The clone refers to the same boxed object rather than a copy, and takes this wrapper's
        // version.
        ValueWrapper result = new ValueWrapper(this._instance);
        result.SetVersion(this.GetVersion());
        return result;
    }
}
