/*
 * Mutable holder for three Vector3D stores and four lists, two of ShortProperty and two of
 * DoubleProperty. Each one is exposed through a get/set pair with no checks.
 */
using System.Collections.Generic;
#nullable disable

[TagAttribute]
internal sealed partial class Workspace
{
	private Vector3D primaryStore;

	private Vector3D secondaryStore;

	private Vector3D tertiaryStore;

	/// <summary>
	/// Every store and list starts non-null and empty, so the getters work at once. The setters
	/// accept null and replace the instance outright.
	/// </summary>
	public Workspace()
	{
		tertiaryStore = new Vector3D();
		primaryStore = new Vector3D();
		secondaryStore = new Vector3D();
		tan = new List<ShortProperty>();
		tam = new List<DoubleProperty>();
		tal = new List<ShortProperty>();
		tak = new List<DoubleProperty>();
	}

	/// <summary>
	/// Returns the live list rather than a copy, so additions made by callers change this
	/// workspace. The other list getters behave the same way.
	/// </summary>
	public List<DoubleProperty> GetFrames()
	{
		return tak;
	}

	public void SetFrames(List<DoubleProperty> value)
	{
		tak = value;
	}

	public List<ShortProperty> GetSamples()
	{
		return tal;
	}

	public void SetSamples(List<ShortProperty> value)
	{
		tal = value;
	}

	public List<DoubleProperty> GetBuffers()
	{
		return tam;
	}

	public void SetBuffers(List<DoubleProperty> value)
	{
		tam = value;
	}

	public List<ShortProperty> GetItems()
	{
		return tan;
	}

	public void SetItems(List<ShortProperty> value)
	{
		tan = value;
	}

	public Vector3D GetPrimaryStore()
	{
		return primaryStore;
	}

	/// <summary>
	/// Replacing a store does not change references that callers already got from the getter.
	/// </summary>
	public void SetPrimaryStore(Vector3D value)
	{
		primaryStore = value;
	}

	public Vector3D GetSecondaryStore()
	{
		return secondaryStore;
	}

	public void SetSecondaryStore(Vector3D value)
	{
		secondaryStore = value;
	}

	public Vector3D GetTertiaryStore()
	{
		return tertiaryStore;
	}

	public void SetTertiaryStore(Vector3D value)
	{
		tertiaryStore = value;
	}
}
