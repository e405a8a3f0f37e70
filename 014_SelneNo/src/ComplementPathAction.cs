/*
 * Wraps a GraphicsPath as a complement-path region action. Equality and hashing go by the path
 * alone, and opt-in serialization makes Json.NET write only the path field.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using SelneNo;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ComplementPathAction : PdfAction
{
	[JsonProperty]
	private readonly GraphicsPath path;

	public override object ActionData => path;

	public override RegionOperation ActionType => RegionOperation.ComplementPath;

	public ComplementPathAction(GraphicsPath path)
	{
		this.path = path;
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		return obj is ComplementPathAction other && IsEqual(other);
	}

	/// <summary>
	/// A null path hashes to 0, and object.Equals treats two null paths as equal, so Equals and
	/// GetHashCode agree.
	/// </summary>
	public override int GetHashCode()
	{
		if (path == null)
		{
			return 0;
		}
		return path.GetHashCode();
	}

	private bool IsEqual(ComplementPathAction other)
	{
		return object.Equals(path, other.path);
	}
}
