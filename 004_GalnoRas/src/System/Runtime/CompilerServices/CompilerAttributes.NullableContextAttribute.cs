/*
 * Defines an internal, non-inherited attribute that holds a single nullability flag byte for a
 * class, struct, method, interface or delegate.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte A_1)
        {
            this.Flag = A_1;
        }
    }
}
