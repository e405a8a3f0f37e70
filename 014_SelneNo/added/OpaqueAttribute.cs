using System;

/// <summary>
/// Marks a type or member whose inner workings are not described. It carries no data.
/// </summary>
internal sealed class OpaqueAttribute : Attribute
{
}
