/*
 * Describes a document format by name, extension, MIME type and family, and compares formats for
 * equality.
 */
using System;

namespace GalnoRas.Editor.Formats.Abstraction
{
    public interface IDocumentFormat : IEquatable<IDocumentFormat>
    {
        string Name { get; }

        string Extension { get; }

        string Mime { get; }

        FormatFamilies FormatFamily { get; }
    }
}
