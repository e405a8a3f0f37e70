/*
 * Serializes System.Version values as JSON strings, and as property names through the internal
 * read and write pair. Reading returns null for a null token, otherwise requires a string token,
 * which ParseVersion turns into a Version or an error; the schema describes the value as a string.
 */
using System;

namespace ZenbeMex.Json
{
    internal sealed class VersionSerializer : SerializerBase<Version>
    {
        public VersionSerializer()
        {
        }

        public override Version ReadValue12(
            ref Reader2 reader,
            Type typeToConvert,
            SerializationContext context)
        {
            if (reader.GetTokenKind() == ValueKind2.Null)
            {
                return null;
            }

            if (reader.GetTokenKind() != ValueKind2.String)
                Diagnostics2.ThrowUnexpectedToken(reader.GetTokenKind());
            return ParseVersion(ref reader);
        }

        private static Version ParseVersion(ref Reader2 reader)
        {
            var ver = reader.GetString();

            // A null or empty string skips this test, and Version.TryParse then fails on it.
            if (!string.IsNullOrEmpty(ver))
            {
                // This is a cheap test for Version and should avoid most of exceptions.
                if (!char.IsDigit(ver[0]) || (!char.IsDigit(ver[ver.Length - 1])))
                    Diagnostics2.ThrowFormatError(SerializedTypeKind.Version);
            }

            // The digit test lets through strings such as "1", which TryParse still rejects
            // because it needs at least major and minor parts, while "v1.2" already failed the
            // test with a format error.
            if (Version.TryParse(ver, out var version))
                return version;

            Diagnostics2.ThrowSerializationError(null);
            return null;
        }

        public override void WriteValue(ValueWriter writer, Version version, SerializationContext context)
        {
            if (version == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteString(version.ToString());
        }

        internal override Version ReadInternal(ref Reader2 reader, Type typeToConvert, SerializationContext context)
        {
            // Skips the token-kind check that ReadValue12 makes, so the reader's current value is
            // parsed as a string directly.
            return ParseVersion(ref reader);
        }

        internal override void WriteInternal(ValueWriter writer, Version version, SerializationContext context, bool isKey)
        {
            // A null version cannot become a property name, so it raises a format error instead of
            // writing null.
            if (version == null)
                Diagnostics2.ThrowFormatError(StringTable2.Lookup(-2076847359));

            writer.WritePropertyName(version.ToString());
        }

        internal override ConfigNode GetSchema(SchemaContext context)
        {
            ConfigNode node = new ConfigNode();
            node.SetFlags(SchemaType.String);
            node.SetCaption(StringTable2.Lookup(-2077880260));
            node.SetDescription(StringTable2.Lookup(-2077880239));
            return node;
        }
    }
}
