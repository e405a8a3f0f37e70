using System;

/// <summary>
/// Marks a member that is kept under its own name; it is read by no code of the library.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class ExposedMemberAttribute : Attribute
{
}
