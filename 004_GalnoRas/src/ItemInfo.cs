/*
 * Holds an item's signing credentials, name, path, timestamp, options and export settings as a
 * mutable record. The constructor assigns each argument through its setter without checking it, so
 * any reference may be null.
 */
using System;

internal sealed class ItemInfo
{
    private SigningCredentials _document;
    private string _name;
    private string _path;
    private bng _options;
    private ExportRequest _settings;
    /// <summary>
    /// This MinValue initializer is always overwritten, because the only constructor sets the
    /// timestamp from its argument.
    /// </summary>
    private DateTime _timestamp = DateTime.MinValue;

    public ItemInfo(SigningCredentials document, string name, string path, DateTime timestamp, bng options, ExportRequest settings)
    {
        SetSettings(settings);
        SetDocument(document);
        SetName(name);
        SetPath(path);
        SetTimestamp(timestamp);
        SetOptions(options);
    }

    public SigningCredentials GetDocument() { return _document; }

    public void SetDocument(SigningCredentials document) { _document = document; }

    public string GetName() { return _name; }

    public void SetName(string name) { _name = name; }

    public string GetPath() { return _path; }

    public void SetPath(string path) { _path = path; }

    public DateTime GetTimestamp() { return _timestamp; }

    public void SetTimestamp(DateTime timestamp) { _timestamp = timestamp; }

    public bng GetOptions() { return _options; }

    public void SetOptions(bng options) { _options = options; }

    public ExportRequest GetSettings() { return _settings; }

    public void SetSettings(ExportRequest settings) { _settings = settings; }
}
