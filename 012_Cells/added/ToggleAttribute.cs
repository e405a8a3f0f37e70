using System;

// A marker the library puts on some members with a true/false value; it carries no other data.
[AttributeUsage(AttributeTargets.All)]
internal sealed class ToggleAttribute : Attribute
{
    internal ToggleAttribute(bool value)
    {
    }
}
