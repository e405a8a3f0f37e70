using System;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

/// <summary>
/// Utility class which helps to work with &lt;source&gt; elements:
/// Extraction of data from them.
/// </summary>
internal static partial class ColladaSourceReader
{
	/// <summary>
	/// Static utility method to get string array from source element.
	/// </summary>
	/// <returns>String[] array</returns>
	internal static string[] ReadSourceValues(Source source)
	{
		// Returns an empty array, never null, when the source is null, has no counted text or its
		// count is zero.
		ICountedText technique = null;
		if (source == null)
			return new String[] { };

		// Extracting techniqueCommon from union
		ICountedText techUnion = source.Item as ICountedText;

		if (techUnion != null)
			technique = techUnion;
		else
			return new String[] { }; // no TC at all

		// The declared count is passed on so the split can be checked against it.
		if (technique.Count > 0)
            return SplitValues(technique.Text, technique.Count);
		else
			return new String[] { };
	}
}
