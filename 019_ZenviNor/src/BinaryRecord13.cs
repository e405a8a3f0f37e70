using System;
using System.IO;

/// <summary>
/// Base for binary records with a revision, a format and an extension kind.
/// </summary>
internal abstract class BinaryRecord13 : ShallowCloneable
{
	private uint revision;
	private ushort format;
	private SlotKind extension;

	/// <summary>
	/// Saves the payload to a stream.
	/// </summary>
	/// <param name="writer">The writer.</param>
	internal abstract void WriteBody(BinaryWriter writer);

	/// <summary>
	/// Gets the revision.
	/// </summary>
	/// <returns>The revision.</returns>
	internal uint GetRevision() => revision;

	/// <summary>
	/// Sets the revision.
	/// </summary>
	/// <param name="value">The revision.</param>
	internal void SetRevision(uint value) => revision = value;

	/// <summary>
	/// Gets the format.
	/// </summary>
	/// <returns>The format.</returns>
	internal ushort GetFormat() => format;

	/// <summary>
	/// Sets the format. Only 1 is accepted.
	/// </summary>
	/// <param name="value">The format.</param>
	internal void SetFormat(ushort value)
	{
		if (value != 1)
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922805620), ResourceStrings2.GetString(-923761735));

		format = value;
	}

	/// <summary>
	/// Gets the extension kind.
	/// </summary>
	/// <returns>The extension kind.</returns>
	internal SlotKind GetExtension() => extension;

	/// <summary>
	/// Sets the extension kind.
	/// </summary>
	/// <param name="value">The extension kind.</param>
	internal void SetExtension(SlotKind value) => extension = value;
}
