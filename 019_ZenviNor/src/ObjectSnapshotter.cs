/*
 * Snapshots an object's instance fields by reflection, walking from its runtime type through each
 * base type, and Restore writes those values back into an object of exactly the same type. Fields
 * flagged for deep snapshot, directly or through their backing property, are captured recursively
 * as nested TypeEntry values and restored into the existing field object. Other fields keep the
 * captured value itself, so a reference field gets back the same object, not its earlier contents.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

internal static class ObjectSnapshotter
{
    public static TypeEntry Capture(object obj)
    {
        if (obj == null)
            return null;
        Type type;
        IList<FieldBinding> properties = new List<FieldBinding>();
        // DeclaredOnly together with the base-type walk visits each field once, private base
        // fields included.
        for (type = obj.GetType(); type != null; type = type.BaseType)
        {
            foreach (FieldInfo x in type.GetFields(
                BindingFlags.DeclaredOnly |
                BindingFlags.Instance |
                BindingFlags.Public |
                BindingFlags.NonPublic))
            {
                bool isAuto = x.GetCustomAttributes(typeof(DeepSnapshotAttribute), true).Length > 0;
                if (x.Name.EndsWith(ResourceStrings2.GetString(-922773902)))
                    isAuto = GetBackingProperty(x, type).GetCustomAttributes(typeof(DeepSnapshotAttribute), true).Length > 0;

                // Read-only fields are skipped unless deep, because deep restore writes into their
                // object rather than reassigning them.
                if (x.IsInitOnly && !isAuto) continue;

                object value;
                if (isAuto)
                    value = Capture(x.GetValue(obj));
                else
                    value = x.GetValue(obj);
                properties.Add(new FieldBinding(x, value, isAuto));
            }
        }
        return new TypeEntry(obj.GetType(), properties.ToArray());
    }
    
    public static void Restore(object obj, TypeEntry properties)
    {
        if (((obj == null) && (properties == null)))
            return;
        if (obj == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-922773937));
        if (properties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-922773932));
        // The types must match exactly, so a subclass instance is rejected.
        if ((obj.GetType() != properties.GetTargetType()))
            throw new ArgumentException(string.Format(ResourceStrings2.GetString(-922773927), obj.GetType(), properties.GetTargetType()));
        foreach (FieldBinding i in properties.GetEntries())
        {
            if (i.GetOptional())
            {
                if (i.GetTarget() is TypeEntry)
                {
                    object current = i.GetField().GetValue(obj);
                    if (current == null)
                    {
                        // The field was cleared after capture, so a fresh object of the captured
                        // type is restored into.
                        current = FormatterServices.GetUninitializedObject(((TypeEntry)i.GetTarget()).GetTargetType());
                        i.GetField().SetValue(obj, current);
                    }
                    Restore(current, (TypeEntry)i.GetTarget());
                    continue;
                }
            }
            // Also reached by deep fields whose captured value was null, which are set back to
            // null.
            i.GetField().SetValue(obj, i.GetTarget());
        }
    }
    
    static PropertyInfo GetBackingProperty(FieldInfo field, Type type)
    {
        // Example: a name beginning "<Size>" yields "Size", and the property must be declared on
        // the same type.
        int i = field.Name.IndexOf('<');
        int j = field.Name.IndexOf('>');
        string propertyName = field.Name.Substring(i + 1, j - i - 1);
        return type.GetProperty(
            propertyName,
            BindingFlags.DeclaredOnly |
            BindingFlags.Instance |
            BindingFlags.Public |
            BindingFlags.NonPublic);
    }
}
