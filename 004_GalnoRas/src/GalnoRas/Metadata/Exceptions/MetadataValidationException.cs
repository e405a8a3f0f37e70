/*
 * Gathers per-property validation issues into formatted messages when saving fails. The messages
 * survive serialization: GetObjectData writes them under "Errors" and the private constructor
 * reads them back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
namespace GalnoRas.Metadata.Exceptions;

[Serializable]
[ComVisible(false)]
public sealed class MetadataValidationException : GalnoRasMetadataException
{
    /// <summary>
    /// Skipped by default field serialization because GetObjectData and the private constructor
    /// carry it; Errors hands out a new array, so callers cannot change this list.
    /// </summary>
    [NonSerialized]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> errors;

    /// <summary>
    /// Gets error messages encountered during metadata saving
    /// </summary>
    public string[] Errors => errors.ToArray();

    /// <summary>
    /// Null or empty issues leave Errors empty. Each entry uses the invariant culture, so a
    /// property Title described as "too long" gives "Property 'Title':too long", with no space
    /// after the colon.
    /// </summary>
    internal MetadataValidationException(InvalidStyleArgumentException[] issues)
        : base("Validation errors encountered during metadata saving")
    {
        errors = new List<string>();
        if (issues != null && issues.Length != 0)
        {
            InvalidStyleArgumentException[] array = issues;
            for (int i = 0; i < array.Length; i++)
            {
                InvalidStyleArgumentException issue = array[i];
                errors.Add(string.Format(CultureInfo.InvariantCulture, "Property '{0}':{1}", issue.GetPropertyName(), issue.GetDescription()));
            }
        }
    }

    private MetadataValidationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Rebuilds the list from the array stored under "Errors".
        errors = new List<string>((string[])info.GetValue("Errors", typeof(string[])));
    }

    /// <summary>
    /// Sets the SerializationInfo with information about the exception.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Checks info before anything is written to it.
        Guard.ThrowIfNull(info, "info");
        info.AddValue("Errors", Errors);
        base.GetObjectData(info, context);
    }
}
