/*
 * Declares helper types nested in RequestCache: generic delegate types for zero to nine
 * parameters, a tag-and-object pair, two delegate signatures and a one-flag struct. GetActionType
 * closes the matching open Action delegate over a runtime list of parameter types, so a delegate
 * type can be built by reflection. TaggedValue and InitFlag are plain value types whose defaults
 * are a zero tag with a null value and an unset flag.
 */
using System;

internal sealed partial class RequestCache
{
    private static partial class DelegateTypes
    {
        /// <summary>
        /// Parameters of these delegates are contravariant and results covariant, so for reference
        /// types an Action1&lt;object&gt; can stand where an Action1&lt;string&gt; is expected.
        /// </summary>
        internal delegate void Action6<in T0, in T1, in T2, in T3, in T4, in T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate TResult Func2<in T0, in T1, out TResult>(T0 p0, T1 p1);

        internal delegate TResult Func4<in T0, in T1, in T2, in T3, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate void Action4<in T0, in T1, in T2, in T3>(T0 p0, T1 p1, T2 p2, T3 p3);

        internal delegate void Action7<in T0, in T1, in T2, in T3, in T4, in T5, in T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate TResult Func8<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

        internal delegate void Action1<in T0>(T0 p0);

        internal delegate void Action2<in T0, in T1>(T0 p0, T1 p1);

        internal delegate void Action5<in T0, in T1, in T2, in T3, in T4>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate TResult Func0<out TResult>();

        internal delegate TResult Func3<in T0, in T1, in T2, out TResult>(T0 p0, T1 p1, T2 p2);

        internal delegate TResult Func1<in T0, out TResult>(T0 p0);

        internal delegate TResult Func7<in T0, in T1, in T2, in T3, in T4, in T5, in T6, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);

        internal delegate TResult Func6<in T0, in T1, in T2, in T3, in T4, in T5, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);

        internal delegate void Action9<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate TResult Func5<in T0, in T1, in T2, in T3, in T4, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);

        internal delegate void Action8<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7);

        internal delegate void Action0();

        internal delegate TResult Func9<in T0, in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, out TResult>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8);

        internal delegate void Action3<in T0, in T1, in T2>(T0 p0, T1 p1, T2 p2);

        /// <summary>
        /// Chooses the Action delegate by parameter count and closes it over the given types, so
        /// [int, string] yields Action2&lt;int, string&gt;; ten or more types return null, and
        /// MakeGenericType throws ArgumentException for types that cannot be generic arguments.
        /// </summary>
        private static Type GetActionType(Type[] parameterTypes)
        {
            switch (parameterTypes.Length)
            {
                case 0:
                    // Action0 is not generic, so it is returned as is.
                    return typeof(Action0);
                case 1:
                    return typeof(Action1<>).MakeGenericType(parameterTypes);
                case 2:
                    return typeof(Action2<,>).MakeGenericType(parameterTypes);
                case 3:
                    return typeof(Action3<,,>).MakeGenericType(parameterTypes);
                case 4:
                    return typeof(Action4<,,,>).MakeGenericType(parameterTypes);
                case 5:
                    return typeof(Action5<,,,,>).MakeGenericType(parameterTypes);
                case 6:
                    return typeof(Action6<,,,,,>).MakeGenericType(parameterTypes);
                case 7:
                    return typeof(Action7<,,,,,,>).MakeGenericType(parameterTypes);
                case 8:
                    return typeof(Action8<,,,,,,,>).MakeGenericType(parameterTypes);
                case 9:
                    return typeof(Action9<,,,,,,,,>).MakeGenericType(parameterTypes);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Pairs a uint tag with any object; its readonly fields cannot be set after construction.
    /// </summary>
    private struct TaggedValue
    {
        private readonly uint tag;

        private readonly object value;

        /// <summary>
        /// The tag-only form leaves the value null.
        /// </summary>
        public TaggedValue(uint tag)
        {
            this.tag = tag;
            this.value = null;
        }

        public TaggedValue(uint tag, object value)
        {
            this.tag = tag;
            this.value = value;
        }

        public uint GetTag()
        {
            return tag;
        }

        public object GetValue()
        {
            return value;
        }
    }

    private delegate void ValueFactory(RequestCache cache, RequestContext context);

    /// <summary>
    /// Takes the target and its arguments boxed in an object array and returns the result as an
    /// object.
    /// </summary>
    private delegate object DynamicInvoker(object target, object[] arguments);

    /// <summary>
    /// Wrapping the bool in a struct means copying it copies the flag, so setting IsSet on a copy
    /// leaves the original unset.
    /// </summary>
    private struct InitFlag
    {
        public bool IsSet;
    }
}
