/*
 * Image exporter that delegates section listing, validation and stream collection to the output
 * stream, and routes stream additions and removals through the header. Export walks every
 * section's transform lists and applies rotation to rotatable shapes. A missing header or output
 * stream is reported as an ImageSaveException.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.CadExceptions;
using ZenviNor.ImageOptions;

internal class ImageHandler : ImageExporterBase
{
	public override IDrawingSurface2[] GetSections()
	{
		return this.GetOutputStream().GetSections();
	}

	public override bool IsCompressed()
	{
		return false;
	}

	public override bool Validate()
	{
		// Validate never returns false; a failed check becomes an ImageLoadException instead.
		if (!this.GetOutputStream().Validate())
		{
			throw new ImageLoadException(ResourceStrings2.GetString(-923387749));
		}
		return true;
	}

	public override bool HasResource(string name)
	{
		foreach (string resourceName in this.GetOutputStream().GetResourceNames())
		{
			if (name == resourceName)
			{
				return true;
			}
		}
		return false;
	}

	public override Dictionary<string, Stream> GetStreams()
	{
		// Both parts are required, because the header supplies the stream list that the output
		// stream resolves.
		if (this.GetOutputStream() == null)
		{
			throw new ImageSaveException(ResourceStrings2.GetString(-923387832));
		}
		if (this.GetHeader() == null)
		{
			throw new ImageSaveException(ResourceStrings2.GetString(-923387850));
		}
		return this.GetOutputStream().GetStreams(this.GetHeader().GetAllStreams());
	}

	public override void Export(ImageOptionsBase options)
	{
		foreach (IDrawingSurface2 section in this.GetSections())
		{
			// Sections without a transform have no lists to rotate and are skipped.
			if (section.GetTransform() == null)
			{
				continue;
			}
			foreach (IFontFaceList list in section.GetTransform().GetLists())
			{
				foreach (IDocumentContainer container in list)
				{
					// RectangleElement3 instances are skipped even when they are also
					// RotatableShape.
					if (!(container is RectangleElement3) && container is RotatableShape shape)
					{
						shape.ApplyRotation(options, section);
					}
				}
			}
		}
	}

	internal void SaveEntry(string name, Stream stream)
	{
		if (this.GetHeader() == null)
		{
			throw new ImageSaveException(ResourceStrings2.GetString(-923387850));
		}
		this.GetHeader().AddStream(name, stream);
	}

	internal void SaveToStream(Stream stream)
	{
		if (this.GetHeader() == null)
		{
			throw new ImageSaveException(ResourceStrings2.GetString(-923387850));
		}
		// Removes the given stream from the header's streams.
		this.GetHeader().RemoveStream(stream);
	}
}
