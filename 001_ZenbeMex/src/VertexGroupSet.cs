/*
 * Holds a header, a vertex array and a parallel array of groups, checked on construction, and
 * treats two sets as equal when their groups match item by item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows;

internal sealed class VertexGroupSet : IEquatable<VertexGroupSet>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly cz header;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Vector3[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly hog[][] groups;

	public VertexGroupSet(cz header, Vector3[] vertices, hog[][] groups)
	{
		Guard.dhlr(vertices, StringTable.cgza(1246199315));
		Guard.dhlr(groups, StringTable.cgza(1246199299));
		// vertices and groups must have the same length, and the vertex count is checked by
		// Guard.dhlx against 1 and 15.
		Guard.dhlr(vertices.Length == groups.Length, StringTable.cgza(1246199286), StringTable.cgza(1246199255));
		Guard.dhlx(vertices.Length, 1, 15, StringTable.cgza(1246199315));
		this.header = header;
		this.vertices = vertices;
		// The arrays are stored, and handed out by the getters, without copying, so changes made
		// through them alter equality and hash results.
		this.groups = groups;
	}

	public cz GetHeader()
	{
		return header;
	}

	public Vector3[] GetVertices()
	{
		return vertices;
	}

	public hog[][] GetGroups()
	{
		return groups;
	}

	public override bool Equals(object obj)
	{
		if (obj is VertexGroupSet other)
		{
			return Equals(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// The hash starts from the group count and folds in each item and then each group's length
		// with factor 31, wrapping on overflow, so equal groups give equal hashes.
		int hash = GetGroups().Length;
		foreach (hog[] group in GetGroups())
		{
			foreach (hog item in group)
			{
				hash = unchecked(hash * 31 + EqualityComparer<hog>.Default.GetHashCode(item));
			}
			hash = unchecked(hash * 31 + group.Length);
		}
		return hash;
	}

	public bool Equals(VertexGroupSet other)
	{
		// header and vertices are not compared; only the groups are, in order, using hog's default
		// equality.
		if (GetGroups().Length != other.GetGroups().Length)
		{
			return false;
		}
		for (int i = 0; i < GetGroups().Length; i++)
		{
			if (!GetGroups()[i].SequenceEqual(other.GetGroups()[i]))
			{
				return false;
			}
		}
		return true;
	}
}
