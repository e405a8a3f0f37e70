/*
 * Marks a method, possibly several times, with a list of strings given to the constructor and read
 * back through GetValues.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex.XAttr
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    sealed class StringArgsAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string[] values;

        public StringArgsAttribute(params string[] values) { SetValues(values); }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public string[] GetValues() { return values; }

        void SetValues(string[] values) { this.values = values; }
    }
}
