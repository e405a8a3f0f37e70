/*
 * Loads custom document properties into the CustomDocumentProperties collection reached through
 * extractor.T(). Import gets a reader, with a second lookup for Iso29500Strict documents, and
 * walks its elements. Each matching element goes to ParseCustomProperty. That method reads the
 * name and link-target attributes first, then adds one property per recognised value element.
 */
using ZenbeMex.Properties;

namespace ZenbeMex
{
    /// <summary>
    /// Imports custom document properties from a Package.
    /// </summary>
    internal static class TsCustomPropertiesImporter
    {
        internal static void Import(XUO extractor)
        {
            qUO reader = extractor.u(extractor.M().g());
            // The second lookup runs only when the first returned null and the document's
            // conformance is Iso29500Strict. It uses the path OUb.b builds for
            // mUb.CustomProperties.
            if (reader == null && extractor.T().KK().N() == cCb.Iso29500Strict)
                reader = extractor.u(OUb.b(mUb.CustomProperties, false));

            // With no reader there is nothing to import, and the collection is left unchanged.
            if (reader == null)
                return;

            CustomDocumentProperties properties = extractor.T().CustomDocumentProperties;
            while (reader.t(YFP.O(-745680583)))
            {
                // Non-matching elements go to reader.TUbiFb() so the loop can move on.
                if (reader.s() == YFP.O(-746379560))
                    ParseCustomProperty(properties, reader);
                else
                    reader.TUbiFb();
            }
        }

        private static void ParseCustomProperty(CustomDocumentProperties properties, qUO reader)
        {
            string propName = null;
            string linkTarget = null;

            // Two attribute names are skipped, one sets propName and another sets linkTarget. Any
            // other attribute is ignored.
            while (((TUb)reader).I())
            {
                string attribute = reader.s();
                if (attribute == YFP.O(-746379569) || attribute == YFP.O(-746379597))
                    continue;

                if (attribute == YFP.O(-745893540))
                    propName = ((TUb)reader).r();
                else if (attribute == YFP.O(-746379611))
                    linkTarget = ((TUb)reader).r();
            }

            // When MN.t rejects the name, the property's value elements are never read.
            if (!MN.t(propName))
                return;

            while (reader.t(YFP.O(-746379560)))
            {
                DocumentProperty userProp = null;
                string element = reader.s();
                // Each branch converts the value differently before properties.v adds it under
                // propName. An unknown element is skipped and leaves userProp null.
                if (element == YFP.O(-745938200))
                    userProp = properties.v(propName, (object)reader.A(false));
                else if (element == YFP.O(-746379626))
                    userProp = properties.v(propName, (object)reader.Q());
                else if (element == YFP.O(-746379617))
                    userProp = properties.v(propName, (object)bu.B3(reader.j()));
                else if (element == YFP.O(-746379648))
                    userProp = properties.v(propName, reader.f(true));
                else if (element == YFP.O(-746379659))
                    userProp = properties.v(propName, (object)bu.K(reader.j()));
                else
                    reader.TUbiFb();

                // The link is set only when one was given and a property was created.
                if (MN.t(linkTarget) && userProp != null)
                    userProp.u(linkTarget);
            }
        }
    }
}
