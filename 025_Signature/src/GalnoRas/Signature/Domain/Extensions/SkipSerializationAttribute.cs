using System;
using System.Diagnostics.CodeAnalysis;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// The attribute is used to exclude simple XmlSerializer
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter,
        AllowMultiple = false)]
    public sealed class SkipSerializationAttribute : Attribute
    {
    }
}
