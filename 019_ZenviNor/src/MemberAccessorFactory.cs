using System;

/// <summary>
/// Provides methods for the creation of light-weight constructors/getters/setters.
/// </summary>
internal sealed partial class MemberAccessorFactory : quk
{
    /// <summary>
    /// One shared instance is created when the type is first used.
    /// </summary>
    static MemberAccessorFactory()
    {
        duho = new MemberAccessorFactory();
    }

    /// <summary>
    /// Creates the initializer.
    /// </summary>
    /// <param name="constructor">The constructor.</param>
    public override kae<object> CreateInvoker(
        System.Reflection.MethodBase constructor)
    {
                // Every delegate built here calls reflection on each use; it is slower than a
                // compiled tree but never compiles code.
                aayq.esmn(constructor, StringTable.edrd(-1250635858));
                if (constructor is System.Reflection.ConstructorInfo constructorInfo)
                {
                    // A ConstructorInfo creates a new object, so no target instance is passed.
                    return (args) => (object)constructorInfo.Invoke(args);
                }

                // Other methods are called with a null target, so only static methods work with
                // this invoker.
                return (args) => (object)constructor.Invoke(null, args);
    }

    /// <summary>
    /// Creates the initializer.
    /// </summary>
    /// <param name="constructor">The constructor.</param>
    public override sez<T, object> CreateTypedInvoker<T>(
        System.Reflection.MethodBase constructor)
    {
                aayq.esmn(constructor, StringTable.edrd(-1250635858));
                if (constructor is System.Reflection.ConstructorInfo constructorInfo)
                {
                    // For a constructor the obj argument is ignored and a new object is returned.
                    return (obj, args) => (object)constructorInfo.Invoke(args);
                }

                // A method is invoked on obj, so obj must be an instance of the declaring type
                // unless the method is static.
                return (obj, args) => (object)constructor.Invoke((object)obj, args);
    }

    /// <summary>
    /// Creates lightweight default constructor delegate for specified type.
    /// Activator.Create will be used if not found constructor delegate.
    /// </summary>
    /// <param name="type">The type.</param>
    public override System.Func<T> CreateReflectionFactory<T>(
        System.Type type)
    {
                aayq.esmn(type, StringTable.edrd(-1250735169));
                // Types flagged by this check go straight to Activator.
                if (gfv.bkym(type))
                {
                    return () => (T)Activator.CreateInstance(type);
                }

                // If no constructor is found, the factory fails now instead of on the first call.
                var constructor = jhm.bxze(type, true);
                if (constructor == null)
                {
                    throw  new InvalidOperationException(StringTable.edrd(-1250325925) + type.FullName);
                }

                // The delegate calls the constructor with no arguments, so it must be
                // parameterless.
                return () => (T)constructor.Invoke(null);
    }

    /// <summary>
    /// Creates the specified property get.
    /// </summary>
    /// <param name="propertyInfo">The property information.</param>
    public override System.Func<T, object> CreateGetter<T>(
        System.Reflection.PropertyInfo propertyInfo)
    {
                aayq.esmn(propertyInfo, StringTable.edrd(-1250299828));
                // A static property is read with any obj, since reflection ignores the target for
                // static members.
                return (obj) => propertyInfo.GetValue((object)obj, null);
    }

    /// <summary>
    /// Creates the specified field accessor.
    /// </summary>
    /// <param name="fieldInfo">The field information.</param>
    public override System.Func<T, object> CreateGetter<T>(
        System.Reflection.FieldInfo fieldInfo)
    {
                aayq.esmn(fieldInfo, StringTable.edrd(-1250299514));
                return (obj) => fieldInfo.GetValue((object)obj);
    }

    /// <summary>
    /// Creates the specified field setter.
    /// </summary>
    /// <param name="fieldInfo">The field information.</param>
    public override System.Action<T, object> CreateFieldSetter<T>(
        System.Reflection.FieldInfo fieldInfo)
    {
                aayq.esmn(fieldInfo, StringTable.edrd(-1250299514));
                // The value is converted by reflection, and SetValue throws if its type cannot be
                // assigned to the field.
                return (obj, val) => fieldInfo.SetValue((object)obj, val);
    }

    /// <summary>
    /// Creates the specified property setter.
    /// </summary>
    /// <param name="propertyInfo">The property information.</param>
    public override System.Action<T, object> CreatePropertySetter<T>(
        System.Reflection.PropertyInfo propertyInfo)
    {
                aayq.esmn(propertyInfo, StringTable.edrd(-1250299828));
                return (obj, val) => propertyInfo.SetValue((object)obj, val, null);
    }
}
