/*
 * Serializes instances of T with a BinaryWriter. It numbers T's writable properties and fields and
 * writes each one as an index-value pair, and BinaryValueCodec handles the values. IndexMembers
 * assigns indices from the class hierarchy, MapProperty and MapField set them explicitly, and the
 * Filter methods drop members. Writer and reader must use the same map. ReadValue creates a new T
 * and resolves each index back to its member through the reverse side of the two BiDictionary
 * maps. It can also run an extra setter for each field index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

internal sealed class MemberSerializer<T> : IBinaryCodec<T>, Binding, PropertyRegistration, IPropertyFilter, IMemberIndexMap<PropertyInfo>, Binding3, IFieldFilter, IMemberIndexMap<FieldInfo> where T : new()
{
    /// <summary>
    /// Callbacks keyed by field index, which AddFilter fills and ReadValue runs after the field has
    /// been set.
    /// </summary>
    readonly Dictionary<int, Action<object, object>> Setters = new Dictionary<int, Action<object, object>>();

    private readonly BiDictionary<FieldInfo, int> Fields = new BiDictionary<FieldInfo, int>();
    IReadOnlyDictionary<PropertyInfo, int> IMemberIndexMap<PropertyInfo>.GetIndexMap() => Properties.ForwardView();
    IReadOnlyDictionary<FieldInfo, int> IMemberIndexMap<FieldInfo>.GetIndexMap() => Fields.ForwardView();

    private readonly BiDictionary<PropertyInfo, int> Properties = new BiDictionary<PropertyInfo, int>();

    public void WriteValue222222222222222222222(BinaryWriter writer, object data, TypeHandlerResolver context) => WriteValue222222222222222222222(writer, (T)data, context);

    /// <summary>
    /// Layout: a byte 1 (or 0 for null), an Int32 property count, then an Int32 index plus a value
    /// for each property, then the same for fields. ReadValue expects exactly this order.
    /// </summary>
    public void WriteValue222222222222222222222(BinaryWriter writer, T data, TypeHandlerResolver context)
    {
        if (data == null)
        {
            writer.Write((byte)0);
            return;
        }
        writer.Write((byte)1);
        writer.Write(Properties.Count());
        foreach (var kvp in Properties)
        {
            var pi = kvp.Key;
            writer.Write(kvp.Value);
            BinaryValueCodec.WriteValue(writer, pi.PropertyType, pi.GetValue(data, null), context);
        }

        writer.Write(Fields.Count());
        foreach (var kvp in Fields)
        {
            var fi = kvp.Key;
            writer.Write(kvp.Value);
            BinaryValueCodec.WriteValue(writer, fi.FieldType, fi.GetValue(data), context);
        }
    }

    public object Read(BinaryReader reader, Type type, TypeHandlerResolver context) => ReadValue(reader, context);

    public T ReadValue(BinaryReader reader, TypeHandlerResolver context)
    {
        if (reader.ReadByte() == 0)
        {
            return default(T);
        }

        var retval = new T();

        int count;
        int index;
        PropertyInfo info;
        object value;

        count = reader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            index = reader.ReadInt32();
            // An index missing from the map means the writer's map differs from this one. Reading
            // stops with an exception, because the value's type, and so its length, is unknown.
            if (!Properties.ContainsReverse(index))
            {
                throw new Exception("value[" + index.ToString() + "] is not defined at " + typeof(T).Name);
            }
            info = Properties.FindKey(index);
            value = BinaryValueCodec.ReadValue(reader, info.PropertyType, context);
            // T : new() allows structs. The member is set on the boxed copy in val, which is then
            // unboxed back, so the change is not lost for value types.
            object val = retval;
            info.SetValue(val, value, null);
            retval = (T)val;
        }

        FieldInfo fieldInfo;
        object retval2;
        count = reader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            index = reader.ReadInt32();
            if (!Fields.ContainsReverse(index))
            {
                throw new Exception($"value[{index}] is not defined at {typeof(T).Name}");
            }
            fieldInfo = Fields.FindKey(index);
            value = BinaryValueCodec.ReadValue(reader, fieldInfo.FieldType, context);
            retval2 = retval;
            fieldInfo.SetValue(retval2, value);
            Action<object, object> sttr;
            // The setter receives the boxed object and the value that was just assigned.
            if (Setters.TryGetValue(index, out sttr))
            {
                sttr(retval2, value);
            }
            retval = (T)retval2;
        }
        return retval;
    }

    public void Filter(Func<PropertyInfo, bool> predicate)
    {
        foreach (var pi in Properties.ForwardView().Keys.Where(predicate).ToArray())
        {
            // Auto-properties keep their value in a compiler-generated field named
            // <Name>k__BackingField. Removing that field as well keeps a filtered-out property
            // from still being written through its field.
            Fields.RemoveKey(y => y.Name == string.Format("<{0}>k__BackingField", pi.Name));
        }
        Properties.RemoveKey(predicate);
    }

    public void Filter(Func<FieldInfo, bool> predicate)
    {
        Fields.RemoveKey(predicate);
    }

    public void AddFilter(Func<FieldInfo, bool> predicate, Action<object, object> value)
    {
        // Each field that matches the predicate gets this setter under its index, replacing any
        // setter it had before.
        foreach (var key in Fields.EnumerateValuesWhere(predicate).ToArray())
        {
            Setters[key] = value;
        }
    }

    internal void MapProperty<TProperty>(int index, Expression<Func<T, TProperty>> selector)
    {
        var prop = MemberExpressionExtensions.GetWritableProperty(selector);
        // Set replaces any index this property already had. An index already used by another
        // member is overwritten only on the reverse side.
        Properties.Set(prop, index);
    }

    internal void MapField<TField>(int index, Expression<Func<T, TField>> selector)
    {
        var field = MemberExpressionExtensions.GetFieldInfo(selector);
        Fields.Set(field, index);
    }

    internal void IndexMembers()
    {
        var index = 0;
        // Walks from T up to, but not including, object, using one counter for both properties and
        // fields so indices do not collide. If T declares a writable property Q and a field f, and
        // its base declares a property P, then Q gets 0, f gets 1 and P gets 2. Adding or renaming
        // a member shifts the later indices, so data written earlier no longer matches.
        for (var type = typeof(T); type != null && type != typeof(object); type = type.BaseType)
        {
            // DeclaredOnly keeps inherited members from being numbered again at each level.
            // Indexers and properties without a setter are skipped.
            foreach (var info in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                                     .Where(a => a.CanWrite && !TypeExtensions.IsIndexer(a))
                                     .OrderBy(a => a.Name))
            {
                Properties.SetReversed(index++, info);
            }

            foreach (var info in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                                     .OrderBy(a => a.Name))
            {
                Fields.SetReversed(index++, info);
            }
        }
    }
}
