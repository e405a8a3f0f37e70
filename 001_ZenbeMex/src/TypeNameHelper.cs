/*
 * Builds InvalidFieldException messages that name a type: a jru value maps to a Type, the Type
 * maps to a display string from StringTable2, and that string fills the format.
 */
using System;

/// <summary>
/// Contains internal helper functions and core implementation.
/// </summary>

internal static class TypeNameHelper
{
    internal static InvalidFieldException CreateFormattedErrorForEnum(string format, jru reason)
    {
        string reasonString = GetEnumTypeName(reason);
        // The format's {0} placeholder receives the name.
        return new InvalidFieldException(string.Format(format, reasonString));
    }

    internal static InvalidFieldException CreateFormattedErrorForType(string format, Type reason)
    {
        string reasonString = GetTypeName(reason);
        return new InvalidFieldException(string.Format(format, reasonString));
    }

    internal static string GetEnumTypeName(jru reason)
    {
        return GetTypeName(ToSystemType(reason));
    }

    internal static string GetTypeName(Type type)
    {
        // Six types have a name; any other type, including null, throws InvalidOperationException.
        if (type == typeof(uum))
        {
            return StringTable2.Lookup(-2076727997);
        }
        else if (type == typeof(FieldSession))
        {
            return StringTable2.Lookup(-2076727949);
        }
        else if (type == typeof(IfFieldEvaluator2))
        {
            return StringTable2.Lookup(-2076727909);
        }
        else if (type == typeof(osu))
        {
            return StringTable2.Lookup(-2076727923);
        }
        else if (type == typeof(vdf))
        {
            return StringTable2.Lookup(-2076727896);
        }
        else if (type == typeof(hpc))
        {
            return StringTable2.Lookup(-2076727855);
        }
        else
            throw new InvalidOperationException();
    }

    internal static Type ToSystemType(jru reason)
    {
        // Only Copy, Print and Save are mapped, so osu, vdf and hpc can be named only by passing a
        // Type to GetTypeName; any other jru value throws InvalidOperationException.
        switch (reason)
        {
            case jru.Copy:
                return typeof(uum);

            case jru.Print:
                return typeof(FieldSession);

            case jru.Save:
                return typeof(IfFieldEvaluator2);

            default:
                throw new InvalidOperationException();
        }
    }
}
