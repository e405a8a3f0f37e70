/*
 * Holds one entry's owner, label, path, expiry time, policy value and connection settings as plain
 * mutable fields, with a getter and setter for each and no checks on any value.
 */
using System;

internal sealed class ContentEntry
{
	/// <summary>
	/// The constructor runs every setter, so each argument, null included, is stored as given.
	/// </summary>
	public ContentEntry(CertificateInfo2 owner, string label, string path, DateTime expiresAt, FontCategory policy, ConnectionSettings context)
	{
		SetContext(context);
		SetOwner(owner);
		SetLabel(label);
		SetPath(path);
		SetExpiresAt(expiresAt);
		SetPolicy(policy);
	}
	public CertificateInfo2 GetOwner()
	{
		return owner;
	}
	public void SetOwner(CertificateInfo2 value)
	{
		owner = value;
	}
	public string GetLabel()
	{
		return label;
	}
	public void SetLabel(string value)
	{
		label = value;
	}
	public string GetPath()
	{
		return path;
	}
	public void SetPath(string value)
	{
		path = value;
	}
	public DateTime GetExpiresAt()
	{
		return expiresAt;
	}
	public void SetExpiresAt(DateTime value)
	{
		expiresAt = value;
	}
	public FontCategory GetPolicy()
	{
		return policy;
	}
	public void SetPolicy(FontCategory value)
	{
		policy = value;
	}
	public ConnectionSettings GetContext()
	{
		return context;
	}
	public void SetContext(ConnectionSettings value)
	{
		context = value;
	}
	private CertificateInfo2 owner;
	private string label;
	private string path;
	/// <summary>
	/// This MinValue default is always replaced by the constructor's argument.
	/// </summary>
	private DateTime expiresAt = DateTime.MinValue;
	private FontCategory policy;
	private ConnectionSettings context;
}
