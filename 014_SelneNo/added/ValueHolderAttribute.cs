using System;

/// <summary>
/// Marks a class that holds one option value. It carries no data.
/// </summary>
internal sealed class ValueHolderAttribute : Attribute
{
}
