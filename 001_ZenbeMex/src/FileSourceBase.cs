using System.IO;

internal abstract class FileSourceBase : FileSourceCore
{
	protected FileSourceBase( string symbol ) : base( symbol )
	{
	}

	/// <summary>
	/// Adds the prefix of this source to the given name.
	/// </summary>
	/// <param name="message">Name without prefix.</param>
	/// <returns>Name with prefix.</returns>
	protected override string BuildPath( string message )
	{
		// The result is the prefix, a separator, then the given name.
		return GetPrefix() + StringTable2.Lookup(-2076896382) + message;
	}

	/// <summary>
	/// Throws if the file does not exist.
	/// </summary>
	/// <param name="path">Path of the file.</param>
	protected override void ValidateFile(string path)
	{
		// The FileNotFoundException carries the missing path.
		if (!File.Exists(path))
			throw new FileNotFoundException( StringTable2.Lookup(-2076928133), path );
	}

	/// <summary>
	/// Joins two strings and appends the version if there is one.
	/// </summary>
	/// <param name="fileInfo">File information.</param>
	/// <param name="additional">Additional information.</param>
	/// <returns>File information string.</returns>
	protected override string CombineWithSuffix(string fileInfo, string additional)
	{
		string versionSuffix = string.Empty;
		// The version suffix is added only when the version is non-empty.
		if (!string.IsNullOrEmpty(GetVersion()))
			versionSuffix = StringTable2.Lookup(-2076844885) + GetVersion();

		return fileInfo + StringTable2.Lookup(-2076895500) + additional + versionSuffix;
	}
}
