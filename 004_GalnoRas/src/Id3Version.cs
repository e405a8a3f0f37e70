/*
 * Holds an ID3 tag's two version bytes, its flags and its revision, checked once in the
 * constructor and then exposed through read-only accessors.
 */
using System;

internal sealed class Id3Version
{
	private byte[] _version;

	private int _revision;

	private Id3Flags _flags;

	public Id3Version(byte[] version, Id3Flags flags, int revision)
	{
		Guard.ThrowIfNull((object)version, "idVersion");
		// Exactly two bytes are required because FormatVersion reads indexes 0 and 1.
		if (version.Length != 2)
		{
			throw new ArgumentException("Version has invalid length");
		}
		SetVersionBytes(version);
		SetHeader(flags);
		SetRevision(revision);
	}

	public byte[] VersionBytes()
	{
		return _version;
	}

	private void SetVersionBytes(byte[] version)
	{
		_version = version;
	}

	public Id3Flags Header()
	{
		return _flags;
	}

	private void SetHeader(Id3Flags flags)
	{
		_flags = flags;
	}

	public int Revision()
	{
		return _revision;
	}

	private void SetRevision(int revision)
	{
		_revision = revision;
	}

	public string FormatVersion()
	{
		// Version bytes {3, 0} produce ID3v2.3.0.
		return string.Format("{0}v2.{1}.{2}", (object)"ID3", VersionBytes()[0], VersionBytes()[1]);
	}
}
