using System;

// A marker the library puts on fields that hold other objects of the model; it carries no data.
[AttributeUsage(AttributeTargets.Field)]
internal sealed class TrackedAttribute : Attribute
{
}
