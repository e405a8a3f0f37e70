/*
 * Defines an abstract factory that turns reflection members into delegates: method and constructor
 * invokers, collection factories, and getters and setters for properties and fields. Each subclass
 * decides how every delegate is built.
 */
using System;
using System.Reflection;

internal abstract class MemberAccessorFactory2
{
    public abstract ParamsFunc<T, object> CreateMethodInvoker<T>(MethodBase method);

    public abstract CompiledDelegate<object> CreateConstructorInvoker(MethodBase method);
    public abstract IFactory<T> CreateCollectionFactory<T>(Type type);

    public abstract EntryConverterFunc<T, object> CreateGetter<T>(PropertyInfo propertyInfo);

    public abstract EntryConverterFunc<T, object> CreateFieldGetter<T>(FieldInfo fieldInfo);

    public abstract PairCallback<T, object> CreateFieldSetter<T>(FieldInfo fieldInfo);

    public abstract PairCallback<T, object> CreatePropertySetter<T>(PropertyInfo propertyInfo);
}
