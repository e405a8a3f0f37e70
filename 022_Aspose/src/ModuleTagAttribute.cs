/*
 * Attribute that marks a module at most once with a single integer Value; it is not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[MarkerAttribute2]
internal sealed class ModuleTagAttribute : Attribute { public readonly int Value; public ModuleTagAttribute(int value) { Value = value; } }
