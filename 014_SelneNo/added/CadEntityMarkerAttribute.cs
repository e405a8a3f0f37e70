using System;

/// <summary>
/// Marks a CAD entity class or member. It carries no data.
/// </summary>
internal sealed class CadEntityMarkerAttribute : Attribute
{
}
