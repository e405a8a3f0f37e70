/*
 * Builds an ElementGroup from a string or TextReader: both wrap the text in a TextSource2 and call
 * Load, which makes an RtfReader around a new iwi builder, adds each non-null caller tracker via
 * augg, then hands the source to augg and returns the builder's budl result.
 */
using Aspose.Cells.GridDesktop;
using System.IO;

internal static class RuleSetLoader
{
	internal static ElementGroup LoadFromString(string text, NestingTracker[] trackers)
	{
		TextSource2 source = new TextSource2(text);
		return Load(source, trackers);
	}

	internal static ElementGroup LoadFromReader(TextReader textReader, NestingTracker[] trackers)
	{
		TextSource2 source = new TextSource2(textReader);
		return Load(source, trackers);
	}

	internal static ElementGroup Load(TextSource2 source, NestingTracker[] trackers)
	{
		iwi builder = new iwi();
		RtfReader reader = new RtfReader(new NestingTracker[1] { builder });
		if (trackers != null)
		{
			NestingTracker[] array = trackers;
			foreach (NestingTracker tracker in array)
			{
				if (tracker != null)
				{
					reader.augg(tracker);
				}
			}
		}
		reader.augg(source);
		return builder.budl();
	}
}
