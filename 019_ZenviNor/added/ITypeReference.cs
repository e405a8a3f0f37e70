using System;

/// <summary>
/// Base of TypeReference, the attribute that names the type an IFC attribute's value takes.
/// </summary>
internal abstract class ITypeReference : Attribute
{
}
