/*
 * Specialises ReaderBase2 for Docx input. Border line styles are parsed from strings through
 * EnumStringConverter instead of the base's fixed None. The reader also keeps the archive entry
 * and parse options it was built with, so callers can fetch them later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

internal sealed class DocxReader : ReaderBase2
{
    private ArchiveEntry _entry;
    private ParseState3 _options;

    /// <summary>
    /// Uses no warning callback and Docx as the warning source.
    /// </summary>
    internal DocxReader(ArchiveEntry entry, ParseState3 options)
        : this(entry, null, WarningSource.Docx, options)
    {
    }

    internal DocxReader(ArchiveEntry entry, IWarningCallback warningCallback, WarningSource warningSource, ParseState3 options)
        : base(entry.OpenStream(), warningCallback, warningSource)
    {
        Initialize(entry, options);
    }

    internal DocxReader(Stream stream, ParseState3 options)
        : this(stream, null, options)
    {
    }

    internal DocxReader(Stream stream, IWarningCallback warningCallback, ParseState3 options)
        : base(stream, warningCallback, WarningSource.Docx)
    {
        // Stream-based readers have no archive entry, so GetSourceDocument returns null for them.
        Initialize(null, options);
    }

    internal DocxReader(ArchiveEntry entry, ParseState3 options, String pathToFile, IDictionary<String, String> documentVariables)
        : base(pathToFile, documentVariables)
    {
        Initialize(entry, options);
    }

    protected override LineStyle ReadLineStyle()
    {
        return EnumStringConverter.ParseLineStyle(GetValue());
    }

    private void Initialize(ArchiveEntry entry, ParseState3 options)
    {
        _entry = entry;
        _options = options;
    }

    internal ArchiveEntry GetSourceDocument()
    {
        return _entry;
    }

    internal ParseState3 GetOptions()
    {
        return _options;
    }
}
