/*
 * Holds ten free-form strings and three timestamps for one record, each read and written through
 * its own Get/Set method pair. Nothing is validated or derived: setters store exactly what they
 * receive and getters return it unchanged. Strings begin as null and timestamps as
 * DateTime.MinValue.
 */
using System;

internal sealed class AuditRecord
{
    private string name;
    private string kind;
    private string owner;
    private string region;
    private string label;
    private string comment;
    private string source;
    private string target;
    private string version;
    private string tag;
    /// <summary>
    /// Starts at MinValue because a DateTime field cannot be null; GetCreatedAt returns MinValue
    /// until SetCreatedAt is called.
    /// </summary>
    private DateTime createdAt = DateTime.MinValue;
    private DateTime updatedAt = DateTime.MinValue;
    private DateTime expiresAt = DateTime.MinValue;

    public AuditRecord()
    {
    }

    public string GetName() => name;
    /// <summary>
    /// Setters accept null and empty strings, and each later call overwrites the earlier value.
    /// </summary>
    public void SetName(string value) => name = value;
    public string GetKind() => kind;
    public void SetKind(string value) => kind = value;
    public string GetRegion() => region;
    public void SetRegion(string value) => region = value;
    public string GetOwner() => owner;
    public void SetOwner(string value) => owner = value;
    public string GetLabel() => label;
    public void SetLabel(string value) => label = value;
    public string GetComment() => comment;
    public void SetComment(string value) => comment = value;
    public string GetSource() => source;
    public void SetSource(string value) => source = value;
    public string GetTarget() => target;
    public void SetTarget(string value) => target = value;
    public string GetVersion() => version;
    public void SetVersion(string value) => version = value;
    public string GetTag() => tag;
    public void SetTag(string value) => tag = value;
    public DateTime GetCreatedAt() => createdAt;
    public void SetCreatedAt(DateTime value) => createdAt = value;
    public DateTime GetUpdatedAt() => updatedAt;
    public void SetUpdatedAt(DateTime value) => updatedAt = value;
    public DateTime GetExpiresAt() => expiresAt;
    public void SetExpiresAt(DateTime value) => expiresAt = value;
}
