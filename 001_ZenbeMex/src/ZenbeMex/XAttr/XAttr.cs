/*
 * Declares six attribute classes with no behavior of their own: five carry no data, and
 * NamesAttribute keeps the string array given to its constructor and hands it back from GetNames.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    internal sealed class TypeMarkerAttribute : Attribute
    {
        public TypeMarkerAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Enum)]
    [ComVisible(false)]
    public sealed class EnumMarkerAttribute : Attribute
    {
        public EnumMarkerAttribute()
        {
        }
    }

    /// <summary>
    /// With no AttributeUsage, the defaults apply: any target, one use per target, inherited by
    /// derived members.
    /// </summary>
    internal sealed class MarkerAttribute : Attribute
    {
        public MarkerAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class MemberMarkerAttribute : Attribute
    {
        public MemberMarkerAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    [ComVisible(false)]
    public sealed class MethodMarkerAttribute : Attribute
    {
        public MethodMarkerAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    internal sealed class NamesAttribute : Attribute
    {
        /// <summary>
        /// Hidden from debugger variable windows; read it through GetNames.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string[] names;

        /// <summary>
        /// A bare [Names] with no arguments stores an empty array.
        /// </summary>
        public NamesAttribute(params string[] names)
        {
            this.SetNames(names);
        }

        /// <summary>
        /// Returns the stored array itself, so edits by a caller show in later calls.
        /// </summary>
        public string[] GetNames()
        {
            return names;
        }

        private void SetNames(string[] names)
        {
            this.names = names;
        }
    }
}
