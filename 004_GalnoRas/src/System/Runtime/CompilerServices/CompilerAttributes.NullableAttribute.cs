/*
 * Defines an internal, non-inherited attribute that stores nullability flags as a byte array,
 * allowed at most once per target.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form wraps its value in a one-element array, so both constructors fill
        /// the same array field.
        /// </summary>
        public NullableAttribute(byte A_1) => this.NullableFlags = new byte[] { A_1 };

        public NullableAttribute(byte[] A_1) => this.NullableFlags = A_1;
    }
}
