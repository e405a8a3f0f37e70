using System;

// A marker the library puts on some public members; it carries no data.
[AttributeUsage(AttributeTargets.All)]
internal sealed class InternalUseAttribute : Attribute
{
}
