using System;

/// <summary>
/// Marks an entity class or member. It carries no data.
/// </summary>
internal sealed class EntityAttribute : Attribute
{
}
