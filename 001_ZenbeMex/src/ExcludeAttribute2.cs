using System;

/// <summary>
/// Not inherited by overriding members. It applies to properties, fields, parameters and return
/// values.
/// </summary>
[System.AttributeUsage(
    AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    Inherited = false)]
internal sealed class ExcludeAttribute2 : Attribute
{
    ///<summary>
    /// Initializes an instance of the ExcludeAttribute2 class.
    ///</summary>
    public ExcludeAttribute2()
    {
    }
}
