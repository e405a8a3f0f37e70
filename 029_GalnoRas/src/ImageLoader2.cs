/*
 * Loads content either from a file on disk or from encoded text, turning it into a stream that is
 * passed with a file name and view kind to the shared Load method. Both entry points validate
 * their arguments first and close the stream when Load returns null, and LoadFile also closes it
 * when Load throws. A non-null result leaves the stream open.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static partial class ImageLoader2
{
    #region Static Fields

    private static readonly List<ViewKind> supportedKinds = new List<ViewKind>
    {
        ViewKind.GetMhtml(),
        ViewKind.GetMsg(),
        ViewKind.GetTxt(),
        ViewKind.GetPdf(),
        ViewKind.GetHtml(),
        ViewKind.GetEml()
    };

    #endregion

    #region Methods

    /// <summary>
    /// A missing file yields null rather than an exception, while a null or invalid path throws
    /// before the file system is touched.
    /// </summary>
    internal static ResourceBase LoadFile(string filePath)
    {
        if (filePath == null)
            throw new ArgumentNullException(StringTable.Lookup(678653065));
        if (!PathChecks.IsValidPath(filePath))
            throw new ArgumentException(StringTable.Lookup(678653062), StringTable.Lookup(678653177));

        var file = new FileInfo(filePath);
        if (!file.Exists)
            return null;

        string fileName = file.Name;
        var stream = file.OpenRead();
        ResourceBase resource;
        try
        {
            // The kind is always the unknown one here, unlike LoadNamed where the caller chooses
            // it.
            resource = Load(stream, fileName, ViewKind.GetUnknown());
        }
        catch
        {
            stream.Close();
            throw;
        }
        if (resource == null)
            stream.Close();
        return resource;
    }

    internal static ResourceBase LoadNamed(string data, string fileName, ViewKind kind)
    {
        if (TextFlow.IsNullOrWhiteSpace(data))
            throw new ArgumentException(StringTable.Lookup(678653571), StringTable.Lookup(678653174));
        // Checked before the whitespace test so that a null name raises ArgumentNullException
        // rather than the ArgumentException below.
        if (fileName == null)
            throw new ArgumentNullException(StringTable.Lookup(678653123));
        if (TextFlow.IsNullOrWhiteSpace(fileName))
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678653144));

        var stream = new MemoryStream();
        DataUriHelper.WriteBase64(data, stream, true);
        ResourceBase resource = Load(stream, fileName, kind);
        if (resource == null)
            stream.Close();
        return resource;
    }

    #endregion
}
