using System.IO;

/// <summary>
/// Reads and writes gradient data.
/// </summary>
internal static class BlockSerializer7
{
	/// <summary>
	/// Reads gradient data as described by the specified state.
	/// </summary>
	/// <param name="attribute">The state.</param>
	/// <param name="reader">The reader.</param>
	/// <returns>The gradient data.</returns>
	public static GradientData ReadBlock(DrawingState4 attribute, BinaryReader reader)
	{
		var data = new GradientData();

		if (attribute.GetZOrder() > 0)
		{
			data.SetPositions(BinaryHelpers.ReadSingleArray(attribute.GetZOrder(), reader));
		}

		if (attribute.GetLayerIndex() > 0)
		{
			var stops = new IndexRange3[attribute.GetLayerIndex()];

			for (var i = 0; i < stops.Length; i++)
			{
				stops[i] = IntPairIo.ReadIntPair(reader);
			}

			data.SetStops(stops);
		}

		return data;
	}

	/// <summary>
	/// Saves the gradient data to a stream.
	/// </summary>
	/// <param name="vector">The gradient data.</param>
	/// <param name="attribute">The state.</param>
	/// <param name="writer">The writer.</param>
	public static void WriteBlock(GradientData vector, DrawingState4 attribute, BinaryWriter writer)
	{
		if (attribute.GetZOrder() > 0)
		{
			BinaryHelpers.WriteSingleArray(vector.GetPositions(), writer);
		}

		if (attribute.GetLayerIndex() > 0)
		{
			foreach (var line in vector.GetStops())
			{
				IntPairIo.WriteIntPair(line, writer);
			}
		}
	}
}
