using System;
using System.Runtime.Serialization;

/// <summary>
/// Type binder that delegates type resolution to a serialization binder.
/// </summary>
internal sealed class SerializationBinderAdapter : ITypeBinder
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SerializationBinderAdapter"/> class.
    /// </summary>
    /// <param name="binder">Binder to delegate to.</param>
    public SerializationBinderAdapter(SerializationBinder binder)
    {
        Binder = binder;
    }

    public Type BindToType(string assemblyName, string typeName)
    {
        // Type resolution is passed unchanged to the wrapped binder.
        return Binder.BindToType(assemblyName, typeName);
    }

    public void SplitTypeName(Type serializedType, out string assemblyName, out string typeName)
    {
        // Both outputs are always null.
        assemblyName = null;
        typeName = null;
    }

    /// <summary>
    /// Serialization binder to delegate to.
    /// </summary>
    public readonly SerializationBinder Binder;
}
