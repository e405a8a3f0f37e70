// Document properties of the ZenbeMex API: the core and extended properties of the .docx package, and its custom properties part.
namespace ZenbeMex.Properties
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.CustomProperties;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.VariantTypes;

    public class DocumentProperty
    {
        private readonly Func<object> _get;
        private readonly Action<object> _set;

        internal DocumentProperty(string name, Func<object> get, Action<object> set)
        {
            Name = name;
            _get = get;
            _set = set;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return _get(); }
            set { _set(value); }
        }
    }

    public abstract class DocumentPropertyCollection : IEnumerable<DocumentProperty>
    {
        internal abstract List<DocumentProperty> Items();

        /// <summary>
        /// The property of that name (case ignored), or null.
        /// </summary>
        public DocumentProperty this[string name]
        {
            get { return Items().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public IEnumerator<DocumentProperty> GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The core properties (title, author, dates, ...) and the company and manager of the extended ones.
    /// </summary>
    public class BuiltInDocumentProperties : DocumentPropertyCollection
    {
        private readonly WordprocessingDocument _package;

        internal BuiltInDocumentProperties(WordprocessingDocument package)
        {
            _package = package;
        }

        internal override List<DocumentProperty> Items()
        {
            IPackageProperties core = _package.PackageProperties;
            return new List<DocumentProperty>
            {
                new DocumentProperty("Title", () => core.Title, v => core.Title = Text(v)),
                new DocumentProperty("Subject", () => core.Subject, v => core.Subject = Text(v)),
                new DocumentProperty("Author", () => core.Creator, v => core.Creator = Text(v)),
                new DocumentProperty("Keywords", () => core.Keywords, v => core.Keywords = Text(v)),
                new DocumentProperty("Comments", () => core.Description, v => core.Description = Text(v)),
                new DocumentProperty("Category", () => core.Category, v => core.Category = Text(v)),
                new DocumentProperty("ContentStatus", () => core.ContentStatus, v => core.ContentStatus = Text(v)),
                new DocumentProperty("LastSavedBy", () => core.LastModifiedBy, v => core.LastModifiedBy = Text(v)),
                new DocumentProperty("RevisionNumber", () => core.Revision, v => core.Revision = Text(v)),
                new DocumentProperty("CreatedTime", () => core.Created, v => core.Created = (DateTime?)v),
                new DocumentProperty("LastSavedTime", () => core.Modified, v => core.Modified = (DateTime?)v),
                new DocumentProperty("LastPrinted", () => core.LastPrinted, v => core.LastPrinted = (DateTime?)v),
                new DocumentProperty("Company", () => Extended().Company == null ? null : Extended().Company.Text,
                    v => Extended().Company = new DocumentFormat.OpenXml.ExtendedProperties.Company(Text(v))),
                new DocumentProperty("Manager", () => Extended().Manager == null ? null : Extended().Manager.Text,
                    v => Extended().Manager = new DocumentFormat.OpenXml.ExtendedProperties.Manager(Text(v)))
            };
        }

        private DocumentFormat.OpenXml.ExtendedProperties.Properties Extended()
        {
            ExtendedFilePropertiesPart part = _package.ExtendedFilePropertiesPart ?? _package.AddExtendedFilePropertiesPart();
            if (part.Properties == null)
                part.Properties = new DocumentFormat.OpenXml.ExtendedProperties.Properties();
            return part.Properties;
        }

        private static string Text(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Properties that users name; values are text, dates, whole numbers, numbers or yes/no.
    /// </summary>
    public class CustomDocumentProperties : DocumentPropertyCollection
    {
        private const string FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
        private readonly WordprocessingDocument _package;

        internal CustomDocumentProperties(WordprocessingDocument package)
        {
            _package = package;
        }

        private DocumentFormat.OpenXml.CustomProperties.Properties Root(bool create)
        {
            CustomFilePropertiesPart part = _package.CustomFilePropertiesPart;
            if (part == null && !create)
                return null;
            if (part == null)
                part = _package.AddCustomFilePropertiesPart();
            if (part.Properties == null)
                part.Properties = new DocumentFormat.OpenXml.CustomProperties.Properties();
            return part.Properties;
        }

        internal override List<DocumentProperty> Items()
        {
            DocumentFormat.OpenXml.CustomProperties.Properties root = Root(false);
            if (root == null)
                return new List<DocumentProperty>();
            return root.Elements<CustomDocumentProperty>().Select(p => new DocumentProperty(p.Name, () => Read(p), v => Write(p, v))).ToList();
        }

        public DocumentProperty Add(string name, string value)
        {
            DocumentFormat.OpenXml.CustomProperties.Properties root = Root(true);
            int id = root.Elements<CustomDocumentProperty>().Select(p => p.PropertyId == null ? 1 : p.PropertyId.Value).DefaultIfEmpty(1).Max() + 1;
            CustomDocumentProperty property = new CustomDocumentProperty { FormatId = FormatId, PropertyId = id, Name = name };
            Write(property, value);
            root.AppendChild(property);
            return this[name];
        }

        private static object Read(CustomDocumentProperty property)
        {
            OpenXmlElement value = property.FirstChild;
            if (value is VTFileTime)
                return DateTime.Parse(value.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            if (value is VTInt32)
                return int.Parse(value.InnerText, CultureInfo.InvariantCulture);
            if (value is VTDouble)
                return double.Parse(value.InnerText, CultureInfo.InvariantCulture);
            if (value is VTBool)
                return value.InnerText == "true" || value.InnerText == "1";
            return value == null ? null : value.InnerText;
        }

        private static void Write(CustomDocumentProperty property, object value)
        {
            property.RemoveAllChildren();
            if (value is DateTime)
                property.AppendChild(new VTFileTime(((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)));
            else if (value is int)
                property.AppendChild(new VTInt32(((int)value).ToString(CultureInfo.InvariantCulture)));
            else if (value is double)
                property.AppendChild(new VTDouble(((double)value).ToString("R", CultureInfo.InvariantCulture)));
            else if (value is bool)
                property.AppendChild(new VTBool((bool)value ? "true" : "false"));
            else
                property.AppendChild(new VTLPWSTR(value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture)));
        }
    }
}
