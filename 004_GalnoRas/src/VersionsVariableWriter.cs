/*
 * Stores annotation versions in a document's variables as serialized text, split into chunks of at
 * most 65535 characters. The current version's annotations go under GalnoRas.Annotation_ keys and
 * the full versions list under GalnoRas.Annotation_Versions_ keys, each numbered from 0.
 */
using System.Linq;
using ZenbeMex;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;

#nullable disable

internal sealed class VersionsVariableWriter
{
  private static readonly VersionsVariableWriter instance = new VersionsVariableWriter();

  public static VersionsVariableWriter GetInstance() => VersionsVariableWriter.instance;

  internal void WriteVersions(Document document, VersionsList versionsList)
  {
    // An empty dictionary writes nothing, not even the versions list.
    if (versionsList.VersionsDictionary.Count == 0)
      return;
    int annotationIndex = 0;
    int chunkSize = ushort.MaxValue;
    string annotations = MetadataSerializer.Serialize<AnnotationBase[]>(versionsList.GetVersion(versionsList.Version).ToArray());
    string versions = MetadataSerializer.Serialize<VersionsList>(versionsList);
    // For example, 140000 characters give chunks 0 and 1 of 65535 and chunk 2 of 8930.
    for (; annotations.Length > chunkSize; annotations = annotations.Substring(chunkSize))
      document.Variables["GalnoRas.Annotation_" + annotationIndex++.ToString()] = annotations.Substring(0, chunkSize);
    if (annotations.Length > 0)
      document.Variables["GalnoRas.Annotation_" + annotationIndex.ToString()] = annotations;
    int versionIndex = 0;
    for (; versions.Length > chunkSize; versions = versions.Substring(chunkSize))
      document.Variables["GalnoRas.Annotation_Versions_" + versionIndex++.ToString()] = versions.Substring(0, chunkSize);
    // An empty serialized string adds no key.
    if (versions.Length <= 0)
      return;
    document.Variables["GalnoRas.Annotation_Versions_" + versionIndex.ToString()] = versions;
  }
}
