/*
 * Models a metadata entry written to an XMP packet, tagged with a namespace prefix that defaults
 * to "xmp". A static table maps prefixes to namespace URIs, and internal code can read or replace
 * that one table for every instance. GetQualifiedName builds the "prefix:name" key, and ToXmpValue
 * turns the typed value into an XmpValue, encrypting string data when the base signature has
 * encryption set.
 */
namespace GalnoRas.Signature.Domain
{    
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    using DraneZo;

    [ComVisible(false)]
    public sealed class PdfMetadataSignature : MetadataSignature
    {
        // Namespace URIs for .pdf + .jpeg specification
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<string, string> namespaceUris = new Dictionary<string, string>()
        {
            { string.Empty, "http://ns.adobe.com/xap/1.0/" },
            { "xmp", "http://ns.adobe.com/xap/1.0/" },
            { "xmpMM", "http://ns.adobe.com/xap/1.0/mm/" },
            { "xmpBJ", "http://ns.adobe.com/xap/1.0/bj/" },
            { "xmpTPg", "http://ns.adobe.com/xap/1.0/t/pg/" },
            { "xmpDM", "http://ns.adobe.com/xmp/1.0/DynamicMedia/" },
            { "xmpRights", "http://ns.adobe.com/xap/1.0/rights/" },
            { "pdf", "http://ns.adobe.com/pdf/1.3/" },
            { "photoshop", "http://ns.adobe.com/photoshop/1.0/" },
            { "crs", "http://ns.adobe.com/camera-raw-settings/1.0/" },
            { "exif", "http://ns.adobe.com/exif/1.0/" },
            { "tiff", "http://ns.adobe.com/tiff/1.0/" },
            { "dc", "http://purl.org/dc/elements/1.1/" }
        };

        /// <summary>
        /// Null or empty here is allowed; GetQualifiedName then falls back to "xmp".
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tagPrefix;

        public PdfMetadataSignature(string name, object value)
            : base(name, value)
        {
            TagPrefix = "xmp";
        }

        /// <summary>
        /// The chained constructor sets "xmp" first, then this one overwrites it with tag, even
        /// when tag is null.
        /// </summary>
        public PdfMetadataSignature(string name, object value, string tag)
            : this(name, value) 
        {
            TagPrefix = tag;
        }

        public string TagPrefix 
        {
            get { return this.tagPrefix; }

            set { this.tagPrefix = value; }
        }

        /// <summary>
        /// Beyond the base check, TagPrefix must match by exact string comparison, so "xmp" and
        /// null are unequal even though both qualify a name as "xmp:".
        /// </summary>
        public override bool Equals(object obj)
        {
            bool b = base.Equals(obj);

            if (b)
            {
                PdfMetadataSignature that = obj as PdfMetadataSignature;
                b = that != null;
                b = b && TagPrefix == that.TagPrefix;
            }

            return b;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            return new PdfMetadataSignature(Name, Value, TagPrefix);
        }

        /// <summary>
        /// Returns a new instance with the same name and prefix but the given value, leaving this
        /// one unchanged.
        /// </summary>
        public override MetadataSignature Clone(object value)
        {
            return new PdfMetadataSignature(Name, value, TagPrefix);
        }

        /// <summary>
        /// Returns the shared dictionary itself, so edits made through it affect every instance.
        /// </summary>
        internal static Dictionary<string, string> GetNamespaceUris()
        {
            return namespaceUris;
        }

        /// <summary>
        /// Replaces the table for all instances at once.
        /// </summary>
        internal static void SetNamespaceUris(Dictionary<string, string> value)
        {
            namespaceUris = value;
        }

        /// <summary>
        /// Name must be non-null. A name that already has a colon is kept as is, so "dc:title"
        /// stays "dc:title" whatever the prefix; otherwise "CreateDate" with prefix null gives
        /// "xmp:CreateDate".
        /// </summary>
        internal string GetQualifiedName()
        {
            string name, tag = string.IsNullOrEmpty(TagPrefix) ? "xmp" : TagPrefix;

            if (Name.Contains(":"))
            {
                name = Name;
            }
            else
            {
                name = string.Format("{0}:{1}", tag, Name);
            }

            return name;
        }

        /// <summary>
        /// Any Type not matched below, and an Undefined one with a null Value, returns null.
        /// </summary>
        internal XmpValue ToXmpValue()
        {
            XmpValue value = null;

            switch (this.Type)
            {
                case MetadataType.Undefined:
                {
                    if (Value != null)
                    {
                        // Undefined values take the encrypted text form from the base class.
                        string str = GetEncryptedText();
                        value = new XmpValue(str);
                    }

                    break;
                }

                case MetadataType.Boolean:
                {
                    // Booleans are stored as the integers 1 and 0, not as text.
                    value = new XmpValue(ToBoolean() ? 1 : 0);
                    break;
                }

                case MetadataType.Integer:
                {
                    value = new XmpValue(ToInteger());
                    break;
                }

                case MetadataType.Double:
                {
                    value = new XmpValue(ToDouble());
                    break;
                }

                case MetadataType.DateTime:
                {
                    value = new XmpValue(ToDateTime());
                    break;
                }

                case MetadataType.String:
                {
                    string str = ToString();

                    // Encryption is applied to the string form only when the base signature has it
                    // set.
                    if (HasEncryption())
                    {
                        str = EncryptValue(str);
                    }

                    value = new XmpValue(str);
                    break;
                }
            }

            return value;
        }

        protected override void SetValue(object value)
        {
            base.SetValue(value);
        }
    }
}
