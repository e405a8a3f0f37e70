/*
 * Writes a document's built-in and custom properties into the metafile markup through a
 * MetafileRenderingContext, and also writes link-type and link-region elements.
 * WriteDocumentProperties writes one built-in block, then an optional custom block. Each block is
 * opened with WriteStartTag and closed with WriteEndTag around its child tags. The
 * writeCustomProperties flag is passed down to every text value: when set, GetActualString swaps
 * the document's caret replacement token back to the caret. Custom properties are filtered by name
 * prefix and by type, and their names are escaped into valid tag names.
 */
using System;
using System.Linq;
using System.Text;

namespace ZenbeMex.Saving
{
    using ZenbeMex.Tables;

    internal static class OoxmlMetafileRenderingHelper
    {
        #region DocumentProperties

        /// <summary>
        /// The built-in block is always written. The custom block appears only when at least one
        /// custom property passes IsEnumerableProperty.
        /// </summary>
        internal static void WriteDocumentProperties(Document doc, MetafileRenderingContext context, bool writeCustomProperties)
        {
            OoxmlMetafileRenderingHelper.WriteBuiltInProperties(doc.BuiltInDocumentProperties, context, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteCustomProperties(doc.CustomDocumentProperties, context, writeCustomProperties);
        }

        private static void WriteBuiltInProperties(ZenbeMex.Properties.BuiltInDocumentProperties pr, MetafileRenderingContext context, bool writeCustomProperties)
        {
            context.WriteStartTag(MetafileTags.BuiltInDocProps);

            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentTitleTag, pr.Title, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentSubjectTag, pr.Subject, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentAuthorTag, pr.Author, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentKeywordsTag, pr.Keywords, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentCommentTag, pr.Comments, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentAuthorLastSavedTag, pr.LastSavedBy, writeCustomProperties);

            // Numeric and date values go straight to the context, so the caret substitution
            // applies only to the string properties written through the private WriteTag.
            context.WriteTag(MetafileTags.DocumentRevisionTag, pr.RevisionNumber);
            context.WriteTag(MetafileTags.DocumentEditingTimeTag, pr.TotalEditingTime);
            context.WriteTag(MetafileTags.DocumentLastPrintedDateTag, pr.LastPrinted);
            context.WriteTag(MetafileTags.DocumentCreatedDateTag, pr.CreatedTime);
            context.WriteTag(MetafileTags.DocumentAuthorLastSavedDateTag, pr.LastSavedTime);

            context.WriteTag(MetafileTags.DocumentTotalPagesTag, pr.Pages);
            context.WriteTag(MetafileTags.DocumentTotalWordsTag, pr.Words);
            context.WriteTag(MetafileTags.DocumentTotalCharactersTag, pr.Characters);

            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentCategoryTag, pr.Category, writeCustomProperties);
            // The Manager property is written under the publisher tag.
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentPublisherTag, pr.Manager, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentCompanyTag, pr.Company, writeCustomProperties);
            OoxmlMetafileRenderingHelper.WriteTag(context, MetafileTags.DocumentHyperlinkBaseTag, pr.HyperlinkBase, writeCustomProperties);

            // The byte count is written only when the property is not linked and holds a positive
            // value, so a byte count of zero leaves the tag out entirely.
            ZenbeMex.Properties.DocumentProperty bytesProperty = pr[BuiltInDocumentPropertyId.ByteCount];
            if (bytesProperty.GetLinkedValue() == null && bytesProperty.ToInt() > 0)
            {
                context.WriteTag(MetafileTags.DocumentTotalBytesTag, pr.Bytes);
            }

            context.WriteTag(MetafileTags.DocumentTotalLinesTag, pr.Lines);
            context.WriteTag(MetafileTags.DocumentTotalParagraphsTag, pr.Paragraphs);
            context.WriteTag(MetafileTags.DocumentDocumentCharactersWithSpacesTag, pr.CharactersWithSpaces);

            context.WriteTag(MetafileTags.DocumentCompatibilityModeTag, FixupHelper.WriteLocalType(pr.Version));

            context.WriteEndTag();
        }

        private static void WriteTag(MetafileRenderingContext context, string name, string value, bool writeCustomProperties)
        {
            context.WriteTag(name, OoxmlMetafileRenderingHelper.GetActualString(value, writeCustomProperties));
        }

        /// <summary>
        /// With the flag off the value is returned unchanged, even if it is null. With the flag on,
        /// value.Replace is called on the instance, so the value must be non-null.
        /// </summary>
        private static string GetActualString(string value, bool writeCustomProperties)
        {
            if (!writeCustomProperties)
                return value;

            return value.Replace(ZenbeMex.Document.MagicCaretReplacement, ZenbeMex.Document.MagicCaret);
        }
        #region Custom properties

        private static void WriteCustomProperties(ZenbeMex.Properties.CustomDocumentProperties customProps, 
            MetafileRenderingContext context, bool writeCustomProperties)
        {
            // The check comes first so that an empty custom-properties element is never opened
            // when every property would be filtered out.
            if (!OoxmlMetafileRenderingHelper.HasEnumerableProperties(customProps))
                return;

            context.WriteStartTag(MetafileTags.CustomDocProps);

            foreach (ZenbeMex.Properties.DocumentProperty property in customProps)
            {
                if (OoxmlMetafileRenderingHelper.IsEnumerableProperty(property))
                    OoxmlMetafileRenderingHelper.WriteCustomProperty(property, context, writeCustomProperties);
            }

            context.WriteEndTag();
        }

        /// <summary>
        /// Each property becomes an element named after the escaped property name, with a type
        /// attribute and the value as text. Only Number, Double and String carry a link-source
        /// attribute, and only when it is non-empty.
        /// </summary>
        private static void WriteCustomProperty(ZenbeMex.Properties.DocumentProperty docProperty, MetafileRenderingContext context, bool writeCustomProperties)
        {
            context.WriteStartTag(OoxmlMetafileRenderingHelper.ConvertToValidTagName(docProperty.Name));

            switch (docProperty.Type)
            {
                case ZenbeMex.Properties.PropertyType.Boolean:
                    context.WriteAttribute(MetafileTags.PropertyTypeAttribute, MetafileTags.BooleanPropertyValue);
                    context.WriteValue(docProperty.ToBool() ? MetafileTags.TrueValue : MetafileTags.FalseValue);
                    break;
                case ZenbeMex.Properties.PropertyType.Number:
                    context.WriteAttribute(MetafileTags.PropertyTypeAttribute, MetafileTags.NumberPropertyValue);
                    if (StringUtil.IsNotNullOrEmpty(docProperty.GetLinkSource()))
                        context.WriteAttribute(MetafileTags.PropertyLinkSourceAttribute, docProperty.GetLinkSource());
                    context.WriteValue(docProperty.ToString());
                    break;
                // Double values are written with the same number type attribute as Number,
                // formatted with the invariant culture so the decimal separator does not depend on
                // the machine's locale.
                case ZenbeMex.Properties.PropertyType.Double:
                    context.WriteAttribute(MetafileTags.PropertyTypeAttribute, MetafileTags.NumberPropertyValue);
                    if (StringUtil.IsNotNullOrEmpty(docProperty.GetLinkSource()))
                        context.WriteAttribute(MetafileTags.PropertyLinkSourceAttribute, docProperty.GetLinkSource());
                    context.WriteValue(docProperty.ToDouble().ToStringInvariantCulture());
                    break;
                case ZenbeMex.Properties.PropertyType.String:
                    context.WriteAttribute(MetafileTags.PropertyTypeAttribute, MetafileTags.TextPropertyValue);
                    if (StringUtil.IsNotNullOrEmpty(docProperty.GetLinkSource()))
                        context.WriteAttribute(MetafileTags.PropertyLinkSourceAttribute, docProperty.GetLinkSource());
                    context.WriteValue(OoxmlMetafileRenderingHelper.GetActualString(docProperty.ToString(), writeCustomProperties));
                    break;
                case ZenbeMex.Properties.PropertyType.DateTime:
                    context.WriteAttribute(MetafileTags.PropertyTypeAttribute, MetafileTags.DatePropertyValue);
                    context.WriteValue(docProperty.ToDateTime().ToLocalTimeString());
                    break;

                // WriteCustomProperties only passes types that IsSupportedPropertyType accepts, so
                // this branch is reached only if the two switches disagree or the method is called
                // another way.
                default:
                    throw new InvalidOperationException($"Val={docProperty.Type}");
            }

            context.WriteEndTag();
        }

        /// <summary>
        /// Starts from the custom-property prefix and keeps letters, digits, '_' and '-'. Every
        /// other character becomes the escape token, the character's hex form from ToHexString, and
        /// a closing '_'. For example, "A B" gives the prefix, "A", token + hex of the space + "_",
        /// then "B".
        /// </summary>
        private static string ConvertToValidTagName(string name)
        {
            var tagName = new StringBuilder(MetafileTags.CustomPropertyTagPrefix);

            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (Char.IsLetterOrDigit(c) || c == '_' || c == '-')
                    tagName.Append(c);
                else
                {
                    tagName.Append(MetafileTags.HexadecimalEscapeSequenceToken);
                    tagName.Append(c.ToHexString());
                    tagName.Append('_');
                }
            }

            return tagName.ToString();
        }

        internal static bool HasEnumerableProperties(ZenbeMex.Properties.CustomDocumentProperties customProps)
        {
            foreach (ZenbeMex.Properties.DocumentProperty docProperty in customProps)
            {
                if (OoxmlMetafileRenderingHelper.IsEnumerableProperty(docProperty))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Names that start with the reserved prefix are excluded (ordinal, case-sensitive
        /// comparison), as are properties whose type has no case in the writer's switch.
        /// </summary>
        internal static bool IsEnumerableProperty(ZenbeMex.Properties.DocumentProperty docProperty)
        {
            if (docProperty.Name.StartsWith(MetafileTags.PropertyNamePrefix, StringComparison.Ordinal))
                return false;

            return OoxmlMetafileRenderingHelper.IsSupportedPropertyType(docProperty.Type);
        }

        private static bool IsSupportedPropertyType(ZenbeMex.Properties.PropertyType type)
        {
            switch (type)
            {
                case ZenbeMex.Properties.PropertyType.Boolean:
                case ZenbeMex.Properties.PropertyType.DateTime:
                case ZenbeMex.Properties.PropertyType.Double:
                case ZenbeMex.Properties.PropertyType.Number:
                case ZenbeMex.Properties.PropertyType.String:
                    return true;

                default:
                    return false;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Writes one element each for a non-empty link type and a non-empty link region. Each
        /// element carries the given target and the value as attributes, and an empty or null field
        /// produces no element.
        /// </summary>
        internal static void WriteLinkAttributes(LinkInfo linkInfo, MarkupWriter writer, string target)
        {
            if (!string.IsNullOrEmpty(linkInfo.LinkType))
                writer.WriteElement(MetafileTags.LinkType, new object[] { MetafileTags.TargetAttribute, target, MetafileTags.ValueAttribute, linkInfo.LinkType });

            if (!string.IsNullOrEmpty(linkInfo.LinkRegion))
                writer.WriteElement(MetafileTags.LinkRegion, new object[] { MetafileTags.TargetAttribute, target, MetafileTags.ValueAttribute, linkInfo.LinkRegion });
        }

    }
}
