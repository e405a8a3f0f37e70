using ZenviNor.FileFormats.Cad.CadObjects;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// 对象派生关系构建器
/// </summary>
internal sealed partial class ContainerBuilder
{
    private readonly TypeBinder _typeBinder;
    private readonly TypeHandlerResolver _handlerResolver;
    private readonly Assembly[] _assemblies;
    private readonly SignatureBuilder _signatureBuilder;
    private readonly List<Type> _types;

    #region Fluent API

    /// <summary>
    /// 获取签名构建器
    /// </summary>
    /// <returns></returns>
    internal SignatureBuilder GetOptions()
    {
        return _signatureBuilder;
    }

    /// <summary>
    /// 标记为已构建
    /// </summary>
    /// <returns></returns>
    internal ContainerBuilder Seal()
    {
        // Marks the binder as built. Build reads the binder's tables whether or not this has been
        // called.
        _typeBinder.SetBuilt(true);
        return this;
    }

    /// <summary>
    /// 根据泛型寄生关系（类似 CadEntityBase : CadBaseObject 的关系），为这些 CadObject 匹配寄生关系。
    /// </summary>
    /// <param name="baseType">寄生类型</param>
    /// <returns></returns>
    internal ContainerBuilder MapImplementations(Type baseType)
    {
        // Every type derived from baseType in the scanned assemblies is bound to baseType. When
        // more than one is found, the result for baseType depends on how Map handles repeated
        // keys.
        Type concreteType = null;
        foreach (Type type in TypeExtensions.FindDerivedTypes(baseType, _assemblies))// 为指定程序集中，所有继承自 类型 type的类创建子类关系
        {
            concreteType = type;
            Bind(baseType, concreteType);// 使用更加具体的类型注册
        }
        return this;
    }
    /// <summary>
    /// 根据泛型寄生关系（类似 CadEntityBase : CadBaseObject 的关系），为这些 CadObject 匹配寄生关系。
    /// </summary>
    /// <typeparam name="TBase">寄生类型</typeparam>
    /// <returns></returns>
    internal ContainerBuilder MapImplementations<TBase>()
    {
        return MapImplementations(typeof(TBase));
    }

    /// <summary>
    /// 注册类
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    internal ContainerBuilder Register(Type type)
    {
        _typeBinder.RegisterType(type);
        return this;
    }
    /// <summary>
    /// 注册 泛型类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder Register<T>() where T : new() => Register(typeof(T));

    /// <summary>
    /// 构建属性映射器
    /// </summary>
    /// <returns></returns>
    internal TypeHandlerResolver Build()
    {
        Dictionary<Type, Binding> formatters = new Dictionary<Type, Binding>();
        // Set<用户指定的属性映射>-Set<预定义属性映射>，指定并且不是内置的类型创建属性映射
        foreach (var item in _typeBinder.GetMappingTable())
        {
            Type definedKey = item.Key;
            // Predefined bindings are skipped here because the last loop writes them anyway;
            // skipping keeps the mapping table from deciding the type.
            if (_typeBinder.GetPredefinedBindings().ContainsKey(definedKey)) continue;
            formatters[definedKey] = (Binding)item.Value;
        }

        // Set<用户指定的实体属性>-Set<预定义属性映射><-Set<用户指定的属性映射>，指定并且不是内置的类型、用户指定的属性映射创建属性映射
        foreach (var item in _typeBinder.GetGraphResolver())
        {
            Type entityType = item.Key;
            // A property filter replaces any mapping-table entry for the same type, since this
            // assignment comes after the first loop.
            if (!_typeBinder.GetPredefinedBindings().ContainsKey(entityType)) formatters[entityType] = (Binding)item.Value;
        }

        // Set<用户指定的实体字段>-Set<预定义属性映射><-Set<用户指定的属性映射>
        foreach (var item in _typeBinder.GetInstanceCache())
        {
            Type entityType = item.Key;
            // A type that has both a field filter and a property filter keeps the property
            // binding; the field binding is used only when the graph resolver has no handler for
            // the type.
            if (!_typeBinder.GetGraphResolver().HasHandler(entityType) && !_typeBinder.GetPredefinedBindings().ContainsKey(entityType)) formatters[entityType] = (Binding)item.Value;
        }

        // 内置类型
        foreach (var item in _typeBinder.GetPredefinedBindings())
        {
            // Predefined bindings go in last and unconditionally, so no user registration can
            // override a built-in type.
            formatters[item.Key] = item.Value;
        }

        return _handlerResolver.Register(formatters);
    }

    /// <summary>
    /// 排除类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder Exclude<T>() => Exclude(typeof(T));

    /// <summary>
    /// 注册目标类型的需要映射的属性
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder IncludeProperties<T>(Func<PropertyInfo, bool> predicate) => IncludeProperties(typeof(T), predicate);

    /// <summary>
    /// 注册目标类型的需要映射的字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder IncludeFields<T>(Func<FieldInfo, bool> predicate) => IncludeFields(typeof(T), predicate);

    /// <summary>
    /// 注册目标类型的需要映射的字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder ConfigureFields<T>(Func<FieldInfo, bool> predicate, Action<object, object> setter) => ConfigureFields(typeof(T), predicate, setter);

    /// <summary>
    /// 手动注册属性，需要 set 和 get
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder IncludeProperty<T, TProperty>(Expression<Func<T, TProperty>> predicate) => IncludeProperty(typeof(T), MemberExpressionExtensions.GetWritableProperty(predicate));

    /// <summary>
    /// 手动注册字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder IncludeField<T, TField>(Expression<Func<T, TField>> predicate) => IncludeField(typeof(T), MemberExpressionExtensions.GetFieldInfo(predicate));
    #endregion

    #region Private Function

    /// <summary>
    /// 注册类型的特殊序列化器
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="formatterType"></param>
    /// <returns></returns>
    internal ContainerBuilder RegisterFormatter(Type targetType, Type formatterType)
    {
        // Needs a public parameterless constructor on the formatter type. The instance is cast to
        // Binding, so a formatter type that does not derive from Binding throws
        // InvalidCastException at registration.
        object obj = Activator.CreateInstance(formatterType);
        _typeBinder.AddPending(targetType, (Binding)obj);
        return this;
    }

    /// <summary>
    /// 注册寄生关系
    /// </summary>
    /// <param name="baseType"></param>
    /// <param name="concreteType"></param>
    /// <returns></returns>
    internal ContainerBuilder Bind(Type baseType, Type concreteType)
    {
        _typeBinder.Map(baseType, concreteType);
        return this;
    }

    /// <summary>
    /// 注册寄生关系
    /// </summary>
    /// <typeparam name="TBase"></typeparam>
    /// <typeparam name="TSub"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder Bind<TBase, TSub>() where TSub : TBase, new() => Bind(typeof(TBase), typeof(TSub));

    /// <summary>
    /// 注册类型的特殊序列化器
    /// </summary>
    /// <typeparam name="TTarget"></typeparam>
    /// <typeparam name="TFormatter"></typeparam>
    /// <returns></returns>
    internal ContainerBuilder RegisterFormatter<TTarget, TFormatter>() where TFormatter : IBinaryCodec<TTarget>
    {
        return RegisterFormatter(typeof(TTarget), typeof(TFormatter));
    }

    /// <summary>
    /// 注册目标类型的所有可读写属性的映射
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="mapping"></param>
    /// <returns></returns>
    internal ContainerBuilder IncludeProperties(Type targetType, Func<PropertyInfo, bool> mapping)
    {
        _typeBinder.GetGraphResolver().ApplyPropertyFilter(targetType, mapping);
        return this;
    }

    /// <summary>
    /// 注册目标类型的所有字段的映射
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="mapping"></param>
    /// <returns></returns>
    internal ContainerBuilder IncludeFields(Type targetType, Func<FieldInfo, bool> mapping)
    {
        _typeBinder.GetInstanceCache().ApplyToFields(targetType, mapping);
        return this;
    }

    /// <summary>
    /// 注册类型属性映射
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="property"></param>
    /// <returns></returns>
    internal ContainerBuilder IncludeProperty(Type targetType, PropertyInfo property)
    {
        // Matches by PropertyInfo reference equality, so the property must come from the same
        // reflection lookup as the one the resolver enumerates.
        return IncludeProperties(targetType, (p) => p == property);
    }
    /// <summary>
    /// 注册类型的字段映射
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="field"></param>
    /// <returns></returns>
    internal ContainerBuilder IncludeField(Type targetType, FieldInfo field)
    {
        // Matches by FieldInfo reference equality, in the same way as the single-property
        // overload.
        return IncludeFields(targetType, (p) => p == field);
    }

    /// <summary>
    /// 注册目标类型的所有字段的映射
    /// </summary>
    /// <param name="targetType"></param>
    /// <param name="mapping"></param>
    /// <returns></returns>
    internal ContainerBuilder ConfigureFields(Type targetType, Func<FieldInfo, bool> mapping, Action<object, object> setter)
    {
        _typeBinder.GetInstanceCache().ApplyToFieldValues(targetType, mapping, setter);
        return this;
    }

    #endregion
}
