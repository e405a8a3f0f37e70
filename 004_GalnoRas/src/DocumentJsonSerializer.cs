/// <summary>
/// Turns parser results into indented JSON strings with Newtonsoft.Json. Every method except
/// SerializeMetadata builds its own PropertyFilterResolver, which decides per property whether to
/// skip it or to attach one of the nested converters. The converters are reached only through that
/// resolver and are write-only. PageAreaGroup and FieldDataPage are plain containers that callers
/// fill with a page index, a size and an item list before passing arrays of them in. Apart from the
/// two stateless converter singletons, nothing is shared between calls.
/// </summary>
internal static class DocumentJsonSerializer
{
    public static string SerializeMetadata(System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.MetadataItem> metadata)
    {
        // Uses default settings, so no property is skipped and no converter is attached; a null
        // sequence serializes as the JSON literal null.
        return Newtonsoft.Json.JsonConvert.SerializeObject(metadata, Newtonsoft.Json.Formatting.Indented);
    }
    public static string SerializeDocumentInfo(GalnoRas.Parser.Options.IDocumentInfo documentInfo)
    {
        // The empty exclusion list hides nothing; the resolver is still needed for its LinkedField
        // and FileType.Format converter rules.
        return Newtonsoft.Json.JsonConvert.SerializeObject(documentInfo, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new DocumentJsonSerializer.PropertyFilterResolver(System.Array.Empty<string>())
        });
    }
    public static string SerializePageAreas(DocumentJsonSerializer.PageAreaGroup[] pages)
    {
        // Bare names such as "Page", "Areas", "Position" and "IsEmpty" are dropped on every type,
        // while "Rectangle.Size" drops Size only where the declaring type is named Rectangle, so
        // PageAreaGroup.Size is still written alongside Index and Items.
        return Newtonsoft.Json.JsonConvert.SerializeObject(pages, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new DocumentJsonSerializer.PropertyFilterResolver("Page", "Rectangle.Size", "IsEmpty", "Areas", "Position")
        });
    }
    public static string SerializePageTableAreas(DocumentJsonSerializer.PageAreaGroup[] pages)
    {
        // Hides what SerializePageAreas hides plus cell and field Text and UseUpperCaseName;
        // SerializePageAreasCompact below uses an identical list.
        return Newtonsoft.Json.JsonConvert.SerializeObject(pages, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new DocumentJsonSerializer.PropertyFilterResolver("Page", "PageTableAreaCell.Text", "Rectangle.Size", "IsEmpty", "FieldData.Text", "Areas", "Position", "UseUpperCaseName")
        });
    }
    public static string SerializePageAreasCompact(DocumentJsonSerializer.PageAreaGroup[] pages)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(pages, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new DocumentJsonSerializer.PropertyFilterResolver("Page", "PageTableAreaCell.Text", "Rectangle.Size", "IsEmpty", "FieldData.Text", "Areas", "Position", "UseUpperCaseName")
        });
    }
    public static string SerializeFieldPages(DocumentJsonSerializer.FieldDataPage[] pages)
    {
        // Hides everything SerializePageTableAreas hides plus FieldData.PageIndex; the page number
        // is written once per FieldDataPage through its Index property.
        return Newtonsoft.Json.JsonConvert.SerializeObject(pages, Newtonsoft.Json.Formatting.Indented, new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new DocumentJsonSerializer.PropertyFilterResolver("Page", "FieldData.PageIndex", "PageTableAreaCell.Text", "Rectangle.Size", "IsEmpty", "FieldData.Text", "Areas", "Position", "UseUpperCaseName")
        });
    }
    /// <summary>
    /// Writes a FileFormat value as its enum member name from ToString instead of its numeric
    /// value.
    /// </summary>
    public sealed class FileFormatConverter : Newtonsoft.Json.JsonConverter
    {
        /// <summary>
        /// One shared instance serves every resolver, because the converter has no fields.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly DocumentJsonSerializer.FileFormatConverter Instance = new DocumentJsonSerializer.FileFormatConverter();
        public override bool CanConvert(System.Type objectType)
        {
            // Returns true for any type; the resolver attaches this converter directly to single
            // properties rather than registering it for types.
            return true;
        }
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // Reading is not supported; these converters only serve serialization.
            throw new System.NotSupportedException();
        }
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A value that is not a FileFormat produces no output from this method.
            if (value is GalnoRas.Parser.Options.FileFormat)
            {
                writer.WriteValue(((GalnoRas.Parser.Options.FileFormat)value).ToString());
            }
        }
    }
    /// <summary>
    /// Value-type container for one page of field results: Index and Size are written as they are,
    /// and each FieldData in Items goes through the resolver's exclusions.
    /// </summary>
    public struct FieldDataPage
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Size size;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.IList<GalnoRas.Parser.Data.FieldData> items;
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        public GalnoRas.Parser.Data.Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
        public System.Collections.Generic.IList<GalnoRas.Parser.Data.FieldData> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
    }
    public sealed class FieldDataNameConverter : Newtonsoft.Json.JsonConverter
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly DocumentJsonSerializer.FieldDataNameConverter Instance = new DocumentJsonSerializer.FieldDataNameConverter();
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A linked field is written as just its Name string; null or any value that is not a
            // FieldData is written as JSON null.
            GalnoRas.Parser.Data.FieldData fieldData = value as GalnoRas.Parser.Data.FieldData;
            writer.WriteValue((fieldData != null) ? fieldData.Name : null);
        }
    }
    /// <summary>
    /// Same shape as FieldDataPage but holds PageArea items.
    /// </summary>
    public struct PageAreaGroup
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private GalnoRas.Parser.Data.Size size;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.IList<GalnoRas.Parser.Data.PageArea> items;
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        public GalnoRas.Parser.Data.Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
        public System.Collections.Generic.IList<GalnoRas.Parser.Data.PageArea> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }
    }
    public sealed class PropertyFilterResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        /// <summary>
        /// One set holds both bare property names and "DeclaringTypeName.PropertyName" pairs, and
        /// CreateProperty checks both forms against it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.HashSet<string> excludedNames;
        public PropertyFilterResolver(params string[] names)
        {
            // Duplicate names collapse in the set, and lookups are case-sensitive under the
            // default string comparer.
            excludedNames = new System.Collections.Generic.HashSet<string>(names);
        }
        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            // The base contract is built first, so the checks below use the final JSON property
            // name rather than the raw member name.
            Newtonsoft.Json.Serialization.JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);
            // DeclaringType.Name is the short type name without namespace or outer type, so
            // "FieldData.Text" matches any type named FieldData.
            if (excludedNames.Contains(jsonProperty.PropertyName) || excludedNames.Contains(jsonProperty.DeclaringType.Name + "." + jsonProperty.PropertyName))
            {
                // The property stays in the contract but is skipped on every write.
                jsonProperty.ShouldSerialize = (object value) => false;
            }
            else if (jsonProperty.PropertyName == "LinkedField" && jsonProperty.PropertyType == typeof(GalnoRas.Parser.Data.FieldData))
            {
                // Reached only when the property is not excluded and its declared type is exactly
                // FieldData; the linked field is then written as its name instead of a nested
                // object.
                jsonProperty.Converter = DocumentJsonSerializer.FieldDataNameConverter.Instance;
            }
            else if (jsonProperty.PropertyName == "Format" && jsonProperty.DeclaringType.Name == "FileType")
            {
                // Matched by the declaring type's short name "FileType", not by its CLR type.
                jsonProperty.Converter = DocumentJsonSerializer.FileFormatConverter.Instance;
            }
            return jsonProperty;
        }
    }
}
