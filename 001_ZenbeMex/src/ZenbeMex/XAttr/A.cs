/*
 * Defines custom attributes that carry either no data or one string, int or bool, plus a static
 * flag holder. Each attribute that carries data takes its argument in the constructor and stores
 * it in a private field through a private setter. Callers can read it only through a getter, so
 * the value is fixed once the attribute is built. Each AttributeUsage limits where an attribute
 * may be placed and whether it may repeat; classes without one get the default of any target,
 * single use, inherited.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class NoteAttribute : Attribute
    {
        /// <summary>
        /// Hidden from debugger variable views, so the stored text is seen only by calling
        /// GetValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public NoteAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    internal static class FeatureFlags
    {
        /// <summary>
        /// Always returns false regardless of any state, so every caller checking it takes its
        /// disabled branch.
        /// </summary>
        public static bool IsEnabled() { return false; }
    }

    /// <summary>
    /// Without AttributeUsage this marker can be applied to any target, once per target, and is
    /// inherited by derived classes.
    /// </summary>
    internal sealed class MarkerAttribute : Attribute
    {
        public MarkerAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodNoteAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public MethodNoteAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    /// <summary>
    /// Has no AttributeUsage, so like MarkerAttribute it is valid on any target but only once per
    /// target.
    /// </summary>
    internal sealed class LabelAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public LabelAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ParameterMarkerAttribute : Attribute
    {
        public ParameterMarkerAttribute() { }
    }

    /// <summary>
    /// Public so code outside the assembly can apply it, but ComVisible(false) keeps it out of COM
    /// type exports; it carries no data and is valid on methods only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [ComVisible(false)]
    public sealed class qCl : Attribute
    {
        public qCl() { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    [ComVisible(false)]
    public sealed class qCv : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool value;

        /// <summary>
        /// The optional argument defaults to true, so a bare [qCv] stores true and c() returns it;
        /// only an explicit false stores false.
        /// </summary>
        public qCv(bool d = true)
        {
            this.SetValue(d);
        }

        public bool c() { return this.value; }
        private void SetValue(bool value) { this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    internal sealed class ClassOrMethodMarkerAttribute : Attribute
    {
        public ClassOrMethodMarkerAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    internal sealed class TypeMarkerAttribute : Attribute
    {
        public TypeMarkerAttribute() { }
    }

    /// <summary>
    /// AllowMultiple lets several indexes be stacked on one member, including on a method's return
    /// value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = true)]
    internal sealed class IndexAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int value;

        /// <summary>
        /// With no argument the stored index is -1, so GetValue reports -1 when none was given; an
        /// explicit -1 reads back identically.
        /// </summary>
        public IndexAttribute()
        {
            this.SetValue(-1);
        }

        public IndexAttribute(int value)
        {
            this.SetValue(value);
        }

        public int GetValue() { return this.value; }
        private void SetValue(int value) { this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    internal sealed class StructuralMarkerAttribute : Attribute
    {
        public StructuralMarkerAttribute() { }
    }

    /// <summary>
    /// AllowMultiple lets one method carry several text entries; each instance keeps its own
    /// string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class MethodTextAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public MethodTextAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    /// <summary>
    /// No AttributeUsage, so it is valid on any target, once per target, and inherited.
    /// </summary>
    internal sealed class TextAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public TextAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    internal sealed class MemberMarkerAttribute : Attribute
    {
        public MemberMarkerAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodMarkerAttribute : Attribute
    {
        public MethodMarkerAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Struct)]
    internal sealed class StructMarkerAttribute : Attribute
    {
        public StructMarkerAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class FieldMarkerAttribute : Attribute
    {
        public FieldMarkerAttribute() { }
    }

    /// <summary>
    /// Repeatable on constructors, methods and properties, unlike MethodTextAttribute, which is
    /// restricted to methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class CallableTextAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public CallableTextAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }

    /// <summary>
    /// Accepts the same eight targets as NoteAttribute, once per target, with its own separate
    /// string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class TagAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        public TagAttribute(string value)
        {
            this.SetValue(value);
        }

        public string GetValue() { return this.value; }
        private void SetValue(string value) { this.value = value; }
    }
}
