/*
 * Wraps a reflected method or constructor as a value whose code is 21, so it can be read as an
 * object, assigned from one, copied, or filled from another holder with the same code.
 */
using System.Reflection;
using System;
namespace Aspose.Drawing
{
    internal sealed class MethodHolder : ValueAdapter
    {
        private System.Reflection.MethodBase method;

        public MethodHolder() : base(21)
        {
        }

        public new System.Reflection.MethodBase Code()
        {
            return method;
        }

        public void SetMethod(System.Reflection.MethodBase value)
        {
            method = value;
        }

        /// <summary>
        /// Returns the native entry address from the runtime method handle; if no method has been
        /// set, reading MethodHandle throws a NullReferenceException.
        /// </summary>
        public IntPtr GetEntryAddress()
        {
            return Code().MethodHandle.GetFunctionPointer();
        }

        public override object ToObject()
        {
            return Code();
        }

        public override void Assign(object value)
        {
            SetMethod((System.Reflection.MethodBase)value);
        }

        /// <summary>
        /// The value type is copied before the code check, so it changes even when a source whose
        /// code is not 21 makes this throw.
        /// </summary>
        public override ValueAdapter Resolve(ValueAdapter other)
        {
            SetValueType(other.GetValueType());
            if (other.Code() == 21)
            {
                SetMethod(((MethodHolder)other).Code());
            }
            else
            {
                throw new System.ArgumentOutOfRangeException();
            }
            return this;
        }

        public override ValueAdapter Clone()
        {
            MethodHolder copy = new MethodHolder();
            copy.SetMethod(method);
            copy.SetValueType(GetValueType());
            return copy;
        }
    }
}
