using System;
using System.Numerics;

/// <summary>
/// Attribute that carries a note left by the code converter.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate,  AllowMultiple = false, Inherited = false )]
[AutoporterNote ("Autoporter functionality. Not needed in java.")]
internal sealed class AutoporterNoteAttribute : Attribute
{
    /// <summary>
    /// The note attached to the element.
    /// </summary>
    private string m_comment;

    /// <summary>
    /// Default constructor
    /// </summary>
    public AutoporterNoteAttribute()
    {
    }

    /// <summary>
    /// Constructor which stores a note for the element.
    /// </summary>
    /// <param name="comment">The note.</param>
    public AutoporterNoteAttribute(string comment)
    {
        m_comment = comment;
    }

    /// <summary>
    /// The note attached to the element.
    /// </summary>
    public string Comment { get => m_comment; set => m_comment = value; }
}
