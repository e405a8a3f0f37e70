using System;
using System.IO;

/// <summary>
/// Helper class to provide separate methods for password protection operations
/// </summary>
internal sealed class DocumentProtector
{
    #region Public Methods

    /// <summary>
    /// Adds password to document
    /// </summary>
    /// <param name="sourceStream">source document stream</param>
    /// <param name="options">Options holding the document format and the password to set</param>
    /// <returns>Protected document stream together with its format</returns>
    /// <remarks>Adding password to a document which already have a password will result in exception</remarks>
    public StreamContext AddPassword(Stream sourceStream, NamedHub options)
    {
        // A document that already has a password is refused here; changing an existing password
        // goes through the LabeledHub overload instead.
        if (IsProtected(sourceStream, options.GetPayload()))
            throw new ArgumentException("Password already exists. Use UpdatePassword");

        Stream destinationStream = new SecurityHandlerRegistry().GetHandler(options.GetPayload()).AddPassword(sourceStream, options);
        // The handler's output is rewound so the caller reads the returned stream from its start.
        StreamUtilities2.ResetPosition(destinationStream);
        StreamContext documentInfo = new StreamContext(destinationStream, options.GetPayload());
        return documentInfo; 
    }

    /// <summary>
    /// Updates password of a password protected document
    /// </summary>
    /// <param name="sourceStream">Source Document stream</param>
    /// <param name="options">Options holding the document format and the passwords</param>
    /// <returns>Document stream together with its format</returns>
    public StreamContext RemovePassword(Stream sourceStream, LabeledHub options)
    {
        // This overload changes an existing password through the handler's UpdatePassword, so an
        // unprotected document is refused.
        if (!IsProtected(sourceStream, options.GetPayload()))
            throw new ArgumentException("Document is not protected. Use AddPassword.");

        Stream destinationStream = new SecurityHandlerRegistry().GetHandler(options.GetPayload()).UpdatePassword(sourceStream, options);
        StreamUtilities2.ResetPosition(destinationStream);
        StreamContext documentInfo = new StreamContext(destinationStream, options.GetPayload());
        return documentInfo; 
    }

    /// <summary>
    /// Removes password from document
    /// </summary>
    /// <param name="sourceStream">Source Document Stream</param>
    /// <param name="options">Options holding the document format and the current password</param>
    /// <returns>Unprotected document stream together with its format</returns>
    public StreamContext RemovePassword(Stream sourceStream, DecryptRequest options)
    {
        // Removing needs a password to be present, so an unprotected document is refused.
        if (!IsProtected(sourceStream, options.GetPayload()))
            throw new ArgumentException("Document is not protected");

        Stream destinationStream = new SecurityHandlerRegistry().GetHandler(options.GetPayload()).RemovePassword(sourceStream, options);
        StreamUtilities2.ResetPosition(destinationStream);
        StreamContext documentInfo = new StreamContext(destinationStream, options.GetPayload());
        return documentInfo; 
    }

    /// <summary>
    /// Checks whether the document is password protected
    /// </summary>
    /// <param name="sourceStream">Source Document Stream</param>
    /// <param name="format">Format of the document</param>
    /// <returns>True if the document has a password</returns>
    public bool IsProtected(Stream sourceStream, DocumentFormat format)
    {
        // The handler registered for the given format decides whether a password is set. Every
        // call builds its own registry.
        SecurityHandlerRegistry registry = new SecurityHandlerRegistry();
        return registry.GetHandler(format).IsPasswordSet(sourceStream, format);
    }  
    #endregion
}
