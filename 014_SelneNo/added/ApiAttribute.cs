using System;

/// <summary>
/// Marks a type or member as part of the library's surface. It carries no data.
/// </summary>
internal sealed class ApiAttribute : Attribute
{
}
