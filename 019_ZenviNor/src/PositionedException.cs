using System;

/// <summary>
/// Exception that carries the error type and the position where the error occurred.
/// </summary>
internal sealed class PositionedException : CadLoadException
{
    /// <summary>
    /// Position fields are 0 when the record carries no line information.
    /// </summary>
    private readonly int lineNumber;
    private readonly int columnNumber;
    private readonly string errorType;

    /// <summary>
    /// Initializes a new instance of the exception.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="errorType">The error type.</param>
    /// <param name="lineNumber">The line number where error occurred.</param>
    /// <param name="columnNumber">The column number where error occurred.</param>
    /// <param name="innerException">The inner exception.</param>
    public PositionedException(string message, string errorType, int lineNumber, int columnNumber, Exception innerException)
        : base(message, innerException)
    {
        this.errorType = errorType;
        this.lineNumber = lineNumber;
        this.columnNumber = columnNumber;
    }

    /// <summary>
    /// Gets the line number where the error occurred.
    /// </summary>
    public int GetLineNumber()
    {
        return lineNumber;
    }

    /// <summary>
    /// Gets the column number where the error occurred.
    /// </summary>
    public int GetColumnNumber()
    {
        return columnNumber;
    }

    /// <summary>
    /// Gets the error type.
    /// </summary>
    public string GetErrorType()
    {
        return errorType;
    }
    
    /// <summary>
    /// Creates an exception with context from an element.
    /// </summary>
    internal static PositionedException Create(CursorBase element, string message)
    {
        // Passes a null inner exception explicitly.
        return Create(element, message, null);
    }
    
    /// <summary>
    /// Creates an exception with context from an element and inner exception.
    /// </summary>
    internal static PositionedException Create(CursorBase element, string message, Exception innerException)
    {
        // The element need not be a record; the cast then yields null and the exception gets
        // position 0, 0.
        var record = element as IVersionedRecord;
        var elementType = element.GetTypeName();
        
        return Create(record, elementType, message, innerException);
    }
    
    /// <summary>
    /// Creates an exception with an error type and the record's position, if it has one.
    /// </summary>
    internal static PositionedException Create(IVersionedRecord record, string errorType, string message, Exception innerException)
    {
        // Enhance message with element type and position information
        message = PathSegment.AppendLocation(record, errorType, message);

        // Only records that report line information supply a position; everything else falls back
        // to 0, 0.
        if (record != null && record.HasLineInfo())
        {   
            var lineNumber = record.GetLineNumber();
            var columnNumber = record.GetLinePosition();
            
            return new PositionedException(message, errorType, lineNumber, columnNumber, innerException);
        }
        
        return new PositionedException(message, errorType, 0, 0, innerException);
    }
}
