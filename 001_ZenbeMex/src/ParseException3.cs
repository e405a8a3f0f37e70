/*
 * Exception type derived from SourceNode whose constructors each pass their arguments straight to
 * the matching base constructor. The overloads cover a plain message, an inner exception, a page
 * index with an element id and an element-kind index, and serialization.
 */
using System;

/// <summary>
/// The protected SerializationInfo constructor lets instances be deserialized through the base
/// class.
/// </summary>
internal sealed class ParseException3 : SourceNode
{
    #region Constructors

    ///<inheritdoc />
    public ParseException3()
        : base()
    {
    }

    ///<inheritdoc />
    public ParseException3(string message)
        : base(message)
    {
    }

    ///<inheritdoc />
    public ParseException3(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    ///<inheritdoc />
    public ParseException3(string message, int pageIndex, long elementId, int elementKindIndex)
        : base(message, pageIndex, elementId, elementKindIndex)
    {
    }

    ///<inheritdoc />
    public ParseException3(string message, int pageIndex, long elementId, int elementKindIndex, Exception innerException)
        : base(message, pageIndex, elementId, elementKindIndex, innerException)
    {
    }

    ///<inheritdoc />
    protected ParseException3(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    #endregion Constructors
}
