using System;

// Marks a field that holds a reference to another part of the document model.
[AttributeUsage(AttributeTargets.Field)]
internal sealed class TrackedAttribute : Attribute
{
}
