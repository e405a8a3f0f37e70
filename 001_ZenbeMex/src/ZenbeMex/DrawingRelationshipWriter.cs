/*
 * Writes one element named by containerName. It carries two namespace attributes chosen for the
 * export mode, an id derived from className, and the progId and image attributes, followed by the
 * parts' items. A null className writes nothing.
 */
namespace ZenbeMex
{
    internal static class DrawingRelationshipWriter
    {
        internal static void WriteRelationshipPart(string containerName, string className, string progId, string image, StringKeyedDictionary<DocumentEntry> parts, AttributeWriter2 context)
        {
            if (className == null)
            {
                return;
            }

            // Only the Transitional export mode selects the transitional namespace variants passed
            // to GetPartName.
            bool isTransitional = context.GetWarningInfo() == ExportMode3.Transitional;

            var writer = context.GetSettings();
            writer.brdo(containerName);
            writer.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isTransitional));

            // If the processed class name is longer than 2235 characters, it is cleared, so the id
            // below is written empty.
            if (UrlHelper.dnim(UrlHelper.dnio(className)).Length > 2235)
            {
                className = string.Empty;
            }
            // The id comes from context.dndd only when StringHelper.dwlf accepts the name;
            // otherwise an empty id attribute is still written.
            string id = StringHelper.dwlf(className) ? context.dndd(className) : string.Empty;
            writer.brdp("id", id);

            writer.eycp(StringTable.cgza(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isTransitional));
            writer.eycp(StringTable.cgza(1247594941), progId);
            writer.eycp(StringTable.cgza(1247594926), image);
            DrawingWriter.WriteItems(parts, context);
            writer.brdo();
        }

    }
}
