/*
 * Declares factory methods that turn reflection metadata into delegates: invokers and accessors
 * for methods, accessors for types, and getters and setters for properties and fields. Subclasses
 * decide how each delegate is built.
 */
using System;
using System.Reflection;

internal abstract class AccessorFactory
{
	public abstract ParamFactory<T, object> CreateMethodAccessor<T>(MethodBase method);

	public abstract VariadicCallback<object> CreateMethodInvoker(MethodBase method);

	public abstract Supplier<T> CreateTypeAccessor<T>(Type type);

	public abstract KeySelector<T, object> CreatePropertySetter<T>(PropertyInfo property);

	public abstract KeySelector<T, object> CreateFieldSetter<T>(FieldInfo field);

	public abstract PairAction<T, object> CreateFieldGetter<T>(FieldInfo field);

	public abstract PairAction<T, object> CreatePropertyGetter<T>(PropertyInfo property);

	protected AccessorFactory()
	{
	}
}
