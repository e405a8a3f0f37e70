using System.IO;

/// <summary>
/// Gradient brush section writer.
/// </summary>
internal sealed class RecordSerializer18 : BinaryPayloadWriter
{
	/// <summary>
	/// Saves the section to a stream.
	/// </summary>
	/// <param name="section">The section.</param>
	/// <param name="writer">The writer.</param>
	/// <returns>Always <c>true</c>.</returns>
	internal override bool WriteBody(FileCacheKey section, BinaryWriter writer)
	{
		WriteHeader(section, writer);

		var typedSection = (GradientBrush)section;

		new BrushWriter2().WriteTo(writer, typedSection.GetTransform());

		writer.Write(typedSection.GetFlags());

		if (typedSection.GetFlags() > 0)
		{
			ArrayWriters.WriteJsiArray(writer, typedSection.GetStops());
		}

		return true;
	}
}
