using System;

/// <summary>
/// Reads transform values from document collections.
/// </summary>
internal sealed class ShapeTransformReader
{
	/// <summary>
	/// Creates an instance.
	/// </summary>
	public ShapeTransformReader(DocumentContext5 context,
		ResourceCollections resources, IServiceProvider serviceProvider)
	{
		this.context = context;
		this.resources = resources;
		this.serviceProvider = serviceProvider;
	}

	private static bool HasErrorEntry(DocumentStream stream)
	{
		// The key check runs first so the indexer never throws, and the type check guards the
		// cast. The result is true only when all three conditions hold.
		return (stream.cdvr().aaid()
			.ContainsKey(StringTable.cgza(1246907024)) && ((object)stream.cdvr().aaid()[StringTable.cgza(1246907024)] is ErrorMessage) &&
			((ErrorMessage)(object)stream.cdvr().aaid()[StringTable.cgza(1246907024)]).enam().Equals(StringTable.cgza(1246953791)));
	}

	private float[] ReadTransformValues(Collection2 collection)
	{
		float[] outsetValues = null;

		// Returns null when the key is missing or the entry is not a NodeGroup, so callers must
		// handle null.
		if (collection.aaid().ContainsKey(StringTable.cgza(1246956403)))
		{
			NodeGroup group = ((object)collection.aaid()[StringTable.cgza(1246956403)]) as NodeGroup;
			if (group != null)
			{
				outsetValues = new float[6];
				// Exactly six values are read. The group is assumed to have at least six children,
				// and any extra children are ignored.
				for (int i = 0; i < 6; i++)
					outsetValues[i] = (float)((IMatrixElement)(object)group.GetChildrenView()[i]).boys();
			}
		}

		return outsetValues;
	}

	private readonly DocumentContext5 context;
	private readonly ResourceCollections resources;
	private readonly IServiceProvider serviceProvider;
}
