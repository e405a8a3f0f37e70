/*
 * Wraps arbitrary values in ValueAdapter subclasses chosen by a primitive type code. Create
 * returns an existing adapter untouched. Otherwise it settles the type from the argument or the
 * value, strips by-ref or pointer wrapping, maps the code to a subclass and hands it the value
 * through Assign. The enum and code-25 cases build the adapter around the value directly and
 * return early, skipping Assign. Subclasses supply Assign and Resolve and fix their code at
 * construction.
 */
using System;

internal abstract class ValueAdapter
{
    private readonly int code;

    private System.Type valueType;

    public abstract void Assign(object value);

    public abstract ValueAdapter Resolve(ValueAdapter other);

    protected ValueAdapter(int valueCode)
    {
        code = valueCode;
    }

    public int Code()
    {
        return code;
    }

    public Type GetValueType()
    {
        return this.valueType;
    }

    public void SetValueType(System.Type type)
    {
        this.valueType = type;
    }

    public static ValueAdapter Create(object value, System.Type type)
    {
        // An adapter passed as the value is returned as is, whatever type was requested.
        ValueAdapter result = value as ValueAdapter;
        if (result != null)
        {
            return result;
        }
        // A missing type is taken from the value; when both are null there is nothing to type, so
        // an untyped NullValue is returned.
        if (type == null)
        {
            if (value != null)
            {
                type = value.GetType();
            }
            else
            {
                return new NullValue();
            }
        }
        type = TypeUtilities.StripByRefOrPointer(type);
        int typeCode = TypeUtilities.GetPrimitiveTypeCode(type);
        switch (typeCode)
        {
            case 10:
                result = new IntValue();
                break;
            case 8:
                result = new DoubleValue();
                break;
            case 22:
                result = new CharValue2();
                break;
            case 15:
                result = new BoolValue();
                break;
            case 6:
                result = new CharValue();
                break;
            case 14:
                result = new StringValue();
                break;
            case 3:
                result = new UInt32Value();
                break;
            case 16:
                result = new UShortValue();
                break;
            case 13:
                result = new Int64Value();
                break;
            case 1:
                result = new Int32Value();
                break;
            case 26:
                result = new ArrayValue2();
                break;
            case 12:
                result = new ByteValue();
                break;
            case 17:
                result = new ULongValue();
                break;
            case 0:
                result = new NativeIntValue();
                break;
            case 20:
                result = new NativeUIntValue();
                break;
            case 7:
                result = new NullValue();
                // Records the value's runtime type unless it is exactly object; the value is still
                // passed to Assign below.
                if (value != null && value.GetType() != TypeUtilities.ObjectType)
                {
                    result.SetValueType(value.GetType());
                }
                break;
            case 9:
                result = new ArrayValue3();
                break;
            case 19:
                Enum enumValue;
                // With no value, the enum comes from parsing a resource-held name when the
                // declaring type has open generic parameters, and otherwise from
                // Activator.CreateInstance, which yields the zero value.
                if (value == null)
                {
                    if (type.IsNested && type.DeclaringType.ContainsGenericParameters)
                    {
                        enumValue = (Enum)Enum.Parse(type, ResourceStrings.GetString(-1405737594));
                    }
                    else
                    {
                        enumValue = (Enum)Activator.CreateInstance(type);
                    }
                }
                else
                {
                    // Enum.ToObject turns an integral value into the enum and throws
                    // ArgumentException for non-integral values.
                    enumValue = (Enum)Enum.ToObject(type, value);
                }
                result = new EnumValue(enumValue);
                return result;
            case 5:
                ValueAdapter typedNull = new NullValue();
                typedNull.SetValueType(type);
                result = typedNull;
                break;
            case 25:
                // A null value becomes a default instance unless the type is void. A value of
                // another type is converted with Convert.ChangeType, and if that throws, the
                // original value is kept.
                if (value == null)
                {
                    if (type != TypeUtilities.VoidType)
                    {
                        value = Activator.CreateInstance(type);
                    }
                }
                else if (value.GetType() != type)
                {
                    try
                    {
                        value = Convert.ChangeType(value, type);
                    }
                    catch
                    {
                    }
                }
                result = new BoxedValue(value);
                return result;
            default:
                // Unlisted codes fall back to NullValue, which still receives any non-null value
                // through Assign.
                result = new NullValue();
                break;
        }
        if (value != null)
        {
            result.Assign(value);
        }
        return result;
    }
}
