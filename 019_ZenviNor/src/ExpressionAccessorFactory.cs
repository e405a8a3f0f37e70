/*
 * Builds LINQ expression trees and compiles them into delegates that invoke a method from an
 * object array of arguments, construct an instance of a type, or read a property or field as
 * object. Each builder makes its parameter expressions, gets or assembles a body (dtre supplies
 * the invocation body), adapts types through ConvertExpression, then compiles a lambda against the
 * requested delegate type. ConvertExpression is the shared step: it returns an expression
 * unchanged, unboxes it behind a null guard, or inserts a plain cast. The static constructor
 * creates the one instance kept in dtrc.
 */
using System;

internal sealed partial class ExpressionAccessorFactory : quk
{
    static ExpressionAccessorFactory()
    {
        // Runs once, before the type is first used, so dtrc is set before any caller can read it.
        dtrc = new ExpressionAccessorFactory();
    }

    /// <summary>
    /// Creates the initializer.
    /// </summary>
    /// <param name="constructor">The constructor.</param>
    public override kae<object> CompileMethodInvoker(
        System.Reflection.MethodBase constructor)
    {
                aayq.esmn(constructor, StringTable.edrd(-1250635858));
                // The delegate returns object, so dtre is asked for a body whose result has that
                // type.
                Type resultType = typeof(object);
                // All call arguments travel in one object array; the instance passed to dtre is
                // null because this delegate takes no target object.
                var argumentsParameter = System.Linq.Expressions.Expression.Parameter(typeof(object[]), StringTable.edrd(-1250299839));
                System.Linq.Expressions.Expression body
                    = dtre(constructor, resultType, null, argumentsParameter);

                // Lambda with an explicit delegate type checks the body and parameters against the
                // signature of kae<object> and throws ArgumentException on a mismatch; the as cast
                // only retypes the compiled delegate.
                return System.Linq.Expressions.Expression
                    .Lambda(typeof(kae<object>),
                        body,
                        argumentsParameter
                    ).Compile() as kae<object>;
    }
    
    /// <summary>
    /// Creates the initializer.
    /// </summary>
    /// <param name="constructor">The constructor.</param>
    public override sez<T, object> CompileTypedMethodInvoker<T>(
        System.Reflection.MethodBase constructor)
    {
                aayq.esmn(constructor, StringTable.edrd(-1250635858));
                var resultType = typeof(object);
                // The target instance is declared as object and is passed to dtre ahead of the
                // argument array, matching the parameter order of the compiled lambda.
                var instanceParameter = System.Linq.Expressions.Expression.Parameter(resultType, StringTable.edrd(-1250741241));
                var argumentsParameter = System.Linq.Expressions.Expression.Parameter(typeof(object[]), StringTable.edrd(-1250299839));
                var body = dtre(constructor, resultType, instanceParameter, argumentsParameter);

                return System.Linq.Expressions.Expression
                        .Lambda(typeof(sez<T, object>),
                        body,
                        instanceParameter, argumentsParameter
                    ).Compile() as sez<T, object>;
    }
    
    /// <summary>
    /// Creates the initializer.
    /// </summary>
    /// <param name="type">The type.</param>
    public override System.Func<T> CompileInstanceFactory<T>(
        System.Type type)
    {
                aayq.esmn(type, StringTable.edrd(-1250735169));
                // Types for which gfv.bkyk holds skip compilation entirely and are created through
                // Activator on each call.
                if (gfv.bkyk(type))
                {
                    return () => (T)Activator.CreateInstance(type);
                }

                // Expression.New throws when the type has no parameterless constructor it can use;
                // the catch then returns an Activator closure, so for a type such as string the
                // failure only appears when the delegate is called.
                try
                {
                    var resultType = typeof(T);
                    System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.New(type);
                    // Adapts the constructed value to T, for example leaving a derived class
                    // unchanged when T is its base class.
                    body = ConvertExpression(body, resultType, false);
                    return System.Linq.Expressions.Expression
                        .Lambda(typeof(System.Func<T>), body
                        ).Compile() as System.Func<T>;
                }
                catch
                {
                    return () => (T)System.Activator.CreateInstance(type);
                }
    }
    
    /// <summary>
    /// Creates the specified property accessor.
    /// </summary>
    /// <param name="propertyInfo">The property information.</param>
    public override System.Func<T, object> CreateGetter<T>(
        System.Reflection.PropertyInfo propertyInfo)
    {
                aayq.esmn(propertyInfo, StringTable.edrd(-1250299828));
                var instanceType = typeof(T);
                var resultType = typeof(object);
                var instanceParameter = System.Linq.Expressions.Expression.Parameter(instanceType, StringTable.edrd(-1250692413));
                // Passing true also returns non-public getters; a property with only a setter
                // yields null here.
                var getter = propertyInfo.GetGetMethod(true);
                if (getter == null)
                {
                    throw new ArgumentException(StringTable.edrd(-1250299809));
                }

                System.Linq.Expressions.Expression body;
                // A static property needs no target, so the instance parameter is ignored;
                // otherwise it is first converted to the declaring type because T may differ from
                // it.
                if (getter.IsStatic)
                {
                    body = System.Linq.Expressions.Expression.MakeMemberAccess(null, propertyInfo);
                }
                else
                {
                    body = System.Linq.Expressions.Expression.MakeMemberAccess(ConvertExpression(instanceParameter, propertyInfo.DeclaringType, false), propertyInfo);
                }
                
                // The property value is adapted to object so the body matches the delegate's
                // return type.
                body = ConvertExpression(body, resultType, false);
                return System.Linq.Expressions.Expression
                    .Lambda(typeof(System.Func<T, object>),
                        body,
                        instanceParameter
                    ).Compile() as System.Func<T, object>;
    }
    
    /// <summary>
    /// Creates the specified field accessor.
    /// </summary>
    /// <param name="fieldInfo">The field information.</param>
    public override System.Func<T, object> CreateGetter<T>(
        System.Reflection.FieldInfo fieldInfo)
    {
                aayq.esmn(fieldInfo, StringTable.edrd(-1250299514));
                var instanceParameter = System.Linq.Expressions.Expression.Parameter(typeof(T), StringTable.edrd(-1250691126));
                System.Linq.Expressions.Expression body;
                // Same pattern as the property getter: static fields are read without a target,
                // instance fields through the parameter converted to the declaring type.
                if (fieldInfo.IsStatic)
                {
                    body = System.Linq.Expressions.Expression.Field(null, fieldInfo);
                }
                else
                {
                    body = System.Linq.Expressions.Expression.Field(ConvertExpression(instanceParameter, fieldInfo.DeclaringType, false), fieldInfo);
                }
                
                body = ConvertExpression(body, typeof(object), false);
                // The generic Lambda overload yields a typed delegate directly, so no cast is
                // needed here.
                return System.Linq.Expressions.Expression
                    .Lambda<System.Func<T, object>>(body, instanceParameter).Compile();
    }

    /// <summary>
    /// Returns an expression of targetType built from the given one; useConvertMethods decides
    /// whether System.Convert may be used when the value is not already of the target type.
    /// </summary>
    private System.Linq.Expressions.Expression ConvertExpression(System.Linq.Expressions.Expression expression, Type targetType, bool useConvertMethods)
    {
                var sourceType = expression.Type;
                // No conversion is emitted when the types are equal or when a reference assignment
                // already works, for example a string expression with target object.
                if (sourceType == targetType || (!gfv.bkym(sourceType) && targetType.IsAssignableFrom(sourceType)))
                {
                    return expression;
                }

                if (gfv.bkym(targetType))
                {
                    // Expression.Unbox only accepts a value-type target and an expression typed as
                    // object or an interface, so this branch depends on gfv.bkym selecting such
                    // targets.
                    System.Linq.Expressions.Expression unboxed = System.Linq.Expressions.Expression.Unbox(expression, targetType);
                    if (useConvertMethods)
                    {
                        if (gfv.bkyn(targetType))
                        {
                            // The method is looked up on System.Convert by a name made from a
                            // table string plus the target type's Name, taking a single object
                            // parameter; if none exists the plain unbox stays.
                            var convertMethod = typeof(Convert).GetMethod(StringTable.edrd(-1250272866) + targetType.Name, new[] { typeof(object) });
                            if (convertMethod != null)
                            {
                                // When the value already has the target type it is unboxed,
                                // otherwise the Convert method converts it.
                                unboxed = System.Linq.Expressions.Expression.Condition(
                                    System.Linq.Expressions.Expression.TypeIs(expression, targetType),
                                    unboxed,
                                    System.Linq.Expressions.Expression.Call(convertMethod, expression));
                            }
                        }
                    }

                    // A null input yields default(targetType) instead of throwing, for example 0
                    // when the target is int.
                    return System.Linq.Expressions.Expression.Condition(
                        System.Linq.Expressions.Expression.Equal(expression, System.Linq.Expressions.Expression.Constant(null, typeof(object))),
                        System.Linq.Expressions.Expression.Default(targetType),
                        unboxed);
                }
                else
                {
                    // A checked cast: an incompatible reference type throws InvalidCastException
                    // when the compiled delegate runs.
                    return System.Linq.Expressions.Expression.Convert(expression, targetType);
                }
    }

    private sealed partial class DeferredArgument
    {
        /// <summary>
        /// Stores the expression, its parameter and the by-ref flag as given, without checking
        /// them.
        /// </summary>
        public DeferredArgument(
            System.Linq.Expressions.Expression expression,
            System.Linq.Expressions.ParameterExpression parameter,
            bool isByRef)
        {
            dtrj = expression;
            dtrk = parameter;
            dtrl = isByRef;
        }
    }
}
