using Aspose.Rendering;

/// <summary>
/// Serializer for path figure nodes.
/// </summary>
internal sealed class PathFigureSerializer : NodeSerializerBase
{
	/// <summary>
	/// Return element name.
	/// </summary>
	protected override string GetElementName()
	{
		return StringTable.GetString(1522549125);
	}

	/// <summary>
	/// Check if object acceptable for this serializer.
	/// </summary>
	public override bool CanWrite(GarmenixNode node)
	{
		return node is GarmenixPathFigure;
	}

	/// <summary>
	/// Write the node's content.
	/// </summary>
	protected override void WriteContent(GarmenixNode node, LazyStreamReader output)
	{
		GarmenixPathFigure element = node as GarmenixPathFigure;

		// Only the closed flag is written; segments are not serialized here.
		output.Reader().WriteProperty(StringTable.GetString(1522548852), element.IsClosed());
	}

	/// <summary>
	/// Creates GarmenixPathFigure instance from the node reader.
	/// </summary>
	protected override GarmenixNode CreateNode(GarmenixNodeReader parser)
	{
		var figure = new GarmenixPathFigure();

		bool temp;
		// A missing closed property leaves the figure's default.
		if (parser.TryReadBoolean(StringTable.GetString(1522548852), out temp))
			figure.SetClosed(temp);

		return figure;
	}
}
