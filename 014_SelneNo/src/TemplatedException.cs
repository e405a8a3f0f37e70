using System;

/// <summary>
/// Exception that names the file format and appends extra arguments to its text.
/// </summary>
internal sealed class TemplatedException : NamedObject2
{
    // ReSharper disable once InconsistentNaming
    private readonly string _fileFormat;
    private readonly object[] _args;

    /// <summary>
    /// Initializes a new instance of the <see cref="TemplatedException"/> class.
    /// </summary>
    /// <param name="message">The exception message.</param>
    /// <param name="fileFormat">The file format.</param>
    /// <param name="args">The additional args.</param>
    public TemplatedException(string message, string fileFormat, params object[] args) : base(message)
    {
        // The format name is required because ToString always prints it.
        if (string.IsNullOrEmpty(fileFormat))
        {
            throw new ArgumentException("Removed file format name cannot be null or empty");
        }

        // A null args array is rejected here so FormatArguments never receives null.
        if (args == null)
        {
            throw new ArgumentNullException(nameof(args));
        }

        _fileFormat = fileFormat;
        _args = args;
    }

    /// <summary>
    /// Returns a string that represents this instance.
    /// </summary>
    /// <returns>A string that represents this instance.</returns>
    public override string ToString()
    {
        // Output shape: "<name>: File format: <format> <formatted args>".
        return string.Format("{0}: File format: {1} {2}", GetName(), _fileFormat, FormatArguments(_args));
    }
}
