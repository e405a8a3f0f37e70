using System;
using System.IO;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Opens archive entries and decrypts locked ones with a single password. The provider owns the
/// archive and disposes it.
/// </summary>
internal sealed class EncryptedStreamProvider : DisposableObject
{
    private ArchiveReader archive;
    private List<DocumentInfo> documents;
    private string password;
    public EncryptedStreamProvider(ArchiveReader archive, List<DocumentInfo> documents, string password)
    {
        this.archive = archive;
        this.documents = documents;
        this.password = password;
    }
    /// <summary>
    /// Gets the stream for the requested entry.
    /// </summary>
    /// <param name="name">
    /// The entry name.
    /// </param>
    /// <returns>
    /// Returns the stream for the requested entry.
    /// </returns>
    public Stream OpenStream(string name)
    {
        DocumentInfo info = this.FindDocument(name);
        // Entries with no matching DocumentInfo, or ones that are not locked, are returned
        // straight from the archive.
        if (info == null || !info.IsLocked())
        {
            return this.archive.OpenEntry(name);
        }
        // The raw entry is disposed once DecryptStream returns. The returned stream must therefore
        // not depend on the source staying open.
        using (Stream source = this.archive.OpenEntry(name))
        {
            try
            {
                return EncryptedStreamReader.DecryptStream(source, this.password, info.GetSubject(), info.GetKeywords(), info.GetPageCount());
            }
            catch (Exception ex)
            {
                Log2.Write(string.Format(StringTable.GetString(1522719614), ex.Message), LogLevel.XmpXlang);
                throw new SelneNo.CoreExceptions.IncorrectPasswordException(StringTable.GetString(1522719559));
            }
        }
    }
    private DocumentInfo FindDocument(string name)
    {
        // Linear search on exact, case-sensitive title match. If titles repeat, the first one
        // wins.
        foreach (DocumentInfo info in this.documents)
        {
            if (info.GetTitle() == name)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// Gets the resource names from provided package
    /// </summary>
    /// <param name="folder">
    /// The folder name.
    /// </param>
    /// <param name="recursive">
    /// true to include subfolders.
    /// </param>
    /// <returns>
    /// A list containing the entry names.
    /// </returns>
    public List<string> ListEntries(string folder, bool recursive)
    {
        return this.archive.ListEntries(folder, recursive);
    }
    /// <summary>
    /// Determines whether the resource with provided name exists
    /// </summary>
    /// <param name="name">
    /// The resource name.
    /// </param>
    /// <returns>
    /// True if the resource exists; otherwise, false.
    /// </returns>
    public bool FileExists(string name)
    {
        return this.archive.ContainsEntry(name);
    }
    protected override void ReleaseManagedResources()
    {
        if (this.archive != null)
        {
            this.archive.Dispose();
        }
    }
}
