/*
 * Writes the current version's annotations and the whole versions list into a presentation's
 * custom document properties. Each serialized string is split into pieces of at most 255
 * characters, stored under numbered keys. One shared instance is created in the static constructor
 * and handed out by GetInstance.
 */
using System.Linq;
using Aspose.Slides;
using GalnoRas.Annotation.Models;

internal sealed class AnnotationVersionWriter
{
	private static readonly AnnotationVersionWriter instance;

	static AnnotationVersionWriter()
	{
		instance = new AnnotationVersionWriter();
	}

	public static AnnotationVersionWriter GetInstance()
	{
		return instance;
	}

	internal void SaveVersions(Presentation presentation, VersionsList versions)
	{
		// With no versions nothing is written at all, and no properties are touched.
		if (versions.VersionsDictionary.Count == 0)
		{
			return;
		}
		int index = 0;
		int chunkSize = 255;
		string annotations = MetadataSerializer.Serialize(versions.GetVersion(versions.Version).ToArray());
		string versionData = MetadataSerializer.Serialize(versions);
		// For example, a 600-character string becomes Annotations_0 and Annotations_1 with 255
		// characters each, then Annotations_2 with the remaining 90.
		while (annotations.Length > chunkSize)
		{
			presentation.DocumentProperties.SetCustomPropertyValue("Annotations_" + index++, annotations.Substring(0, chunkSize));
			annotations = annotations.Substring(chunkSize);
		}
		if (annotations.Length > 0)
		{
			presentation.DocumentProperties.SetCustomPropertyValue("Annotations_" + index, annotations);
		}
		// The counter is reset so that the version keys are numbered from 0, independently of how
		// many annotation keys were written.
		index = 0;
		while (versionData.Length > chunkSize)
		{
			presentation.DocumentProperties.SetCustomPropertyValue("Annotation_Versions_" + index++, versionData.Substring(0, chunkSize));
			versionData = versionData.Substring(chunkSize);
		}
		if (versionData.Length > 0)
		{
			presentation.DocumentProperties.SetCustomPropertyValue("Annotation_Versions_" + index, versionData);
		}
	}
}
