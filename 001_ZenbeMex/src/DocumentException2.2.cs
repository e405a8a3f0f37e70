using System;

/// <summary>
/// Exception raised for document processing failures.
/// </summary>
class DocumentException2 : Exception
{
    public DocumentException2()
    {
    }

    public DocumentException2(string message) : base(message)
    {
    }
}
