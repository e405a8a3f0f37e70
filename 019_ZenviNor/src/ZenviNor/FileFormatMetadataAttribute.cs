/*
 * A single-use field attribute that records a file format's category, mnemonic, dialect, input and
 * output flags, full name and file extensions. The constructor copies each argument into a
 * read-only field, and the properties only return those fields.
 */
namespace ZenviNor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// AllowMultiple = false lets a field carry at most one of these attributes, so each field has
    /// one set of format metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    [ComVisible(false)]
    public class FileFormatMetadataAttribute : Attribute
	{
        private readonly FileFormatCategory category;
        private readonly string dialect;
        private readonly string mnemonic;
        private readonly bool input;
        private readonly bool output;
        private readonly string fullName;
        private readonly string[] extensions;

        /// <summary>
        /// Only category is required. Named arguments must use the lowercase name fullname. With no
        /// extensions given, the params array is empty rather than null.
        /// </summary>
        public FileFormatMetadataAttribute(FileFormatCategory category, string mnemonic = null, string dialect = null,
            bool input = false, bool output = false, string fullname = null, params string[] extensions)
        {
            this.category = category;
            this.mnemonic = mnemonic;
            this.dialect = dialect;
            this.input = input;
            this.output = output;
            this.fullName = fullname;
            this.extensions = extensions;
        }

        public FileFormatCategory Category
        {
            get
            {
                return this.category;
            }
        }
        public string Dialect
        {
            get
            {
                return this.dialect;
            }
        }
        public string Mnemonic
        {
            get
            {
                return this.mnemonic;
            }
        }

        public bool Input
        {
            get
            {
                return this.input;
            }
        }

        public bool Output
        {
            get
            { 
                return this.output;
            }
        }

        public string FullName
        {
            get
            { 
                return this.fullName;
            }
        }

        /// <summary>
        /// Returns the same array instance the constructor received, not a copy.
        /// </summary>
        public string[] Extensions
        {
            get
            { 
                return this.extensions;
            }
        }
    }
}
