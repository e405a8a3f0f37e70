/*
 * Takes and replays field-level snapshots of objects by reflection. Capture walks the object's
 * type and each base type, recording each instance field declared there together with its current
 * value. Fields marked with ClassCopyAttribute, directly or on the matching auto property, are
 * captured recursively as nested snapshots, while other fields keep just the value reference.
 * Restore checks that the snapshot was taken from exactly the same type and writes the values
 * back, descending into nested snapshots.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

internal static class ObjectGraphSnapshot
{
    public static TypeMemberPair Capture(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        List<FieldAccessor> list = new List<FieldAccessor>();
        Type type;

        // DeclaredOnly combined with the walk up BaseType is needed because private fields of a
        // base type are not returned when querying the derived type.
        for (type = obj.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo f in fields)
            {
                bool isClassCopy = f.GetCustomAttributes(typeof(ClassCopyAttribute), true).Length > 0;
                if (f.Name.EndsWith(StringDecoder.DecodeString(312810473)))
                {
                    // this is a "backing field" of an automatic property
                    // We need to get the property to check whether it contains
                    // the copy attribute too
                    PropertyInfo p = GetPropertyFromBackingField(f, type);
                    isClassCopy = p.GetCustomAttributes(typeof(ClassCopyAttribute), true).Length > 0;
                }

                // Read-only fields without the copy attribute are not recorded at all.
                if (f.IsInitOnly && !isClassCopy)
                {
                    continue;
                }

                object fieldValue;
                if (isClassCopy)
                {
                    // A null field value yields a null nested snapshot, which Restore then writes
                    // back as null through the plain SetValue branch.
                    fieldValue = Capture(f.GetValue(obj));
                }
                else
                {
                    fieldValue = f.GetValue(obj);
                }

                list.Add(new FieldAccessor(f, fieldValue, isClassCopy));
            }
        }

        return new TypeMemberPair(obj.GetType(), list.ToArray());
    }

    public static void Restore(object obj, TypeMemberPair state)
    {
        if (obj == null && state == null)
        {
            // nothing to restore
            return;
        }

        if (obj == null)
        {
            // cannot restore state of a null object
            throw new ArgumentNullException(StringDecoder.DecodeString(312810484));
        }

        if (state == null)
        {
            // cannot restore null state
            throw new ArgumentNullException(StringDecoder.DecodeString(312810379));
        }

        if (obj.GetType() != state.GetTargetType())
        {
            // state for the different object was passed
            throw new ArgumentException(string.Format(StringDecoder.DecodeString(312810398), obj.GetType(), state.GetTargetType()));
        }

        foreach (FieldAccessor fv in state.GetMembers())
        {
            if (fv.IsReadOnly() && fv.GetInstance() is TypeMemberPair)
            {
                object current = fv.GetFieldInfo().GetValue(obj);
                if (current == null)
                {
                    // The field was cleared after capture, so a fresh object of the captured
                    // type is restored into.
                    current = FormatterServices.GetUninitializedObject(((TypeMemberPair)fv.GetInstance()).GetTargetType());
                    fv.GetFieldInfo().SetValue(obj, current);
                }
                // Restoring into the existing instance keeps the field's object identity instead
                // of replacing the object.
                Restore(current, (TypeMemberPair)fv.GetInstance());
            }
            else
            {
                fv.GetFieldInfo().SetValue(obj, fv.GetInstance());
            }
        }
    }

    private static PropertyInfo GetPropertyFromBackingField(FieldInfo f, Type type)
    {
        // Takes the text between the first '<' and the first '>' of the field name; for "<Name>x"
        // that is "Name", which is then looked up on the declaring type only.
        int locationOf = f.Name.IndexOf('<');
        int locationOfEnd = f.Name.IndexOf('>');
        string propertyName = f.Name.Substring(locationOf + 1, locationOfEnd - locationOf - 1);
        return type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic);
    }
}
