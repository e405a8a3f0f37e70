namespace GalnoRas.Metadata.Formats.ThreeD.Fbx
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Contains FBX metadata properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class FbxPackage : CustomPackage
    {
        /// <summary>
        /// All eight values are stored as given, including nulls.
        /// </summary>
        internal FbxPackage(string name, string author, string comment, string applicationName, string applicationVendor, string applicationVersion, string url, FbxNode[] nodes)
            : base(MetadataType.Fbx)
        {
            // Name and Nodes use literal keys and are left out of GetProperties. The six
            // FbxPropertyNames entries are the described ones.
            this.SetValue("Name", name);

            this.SetValue(FbxPropertyNames.Author, author);
            this.SetValue(FbxPropertyNames.Comment, comment);
            this.SetValue(FbxPropertyNames.ApplicationName, applicationName);
            this.SetValue(FbxPropertyNames.ApplicationVendor, applicationVendor);
            this.SetValue(FbxPropertyNames.ApplicationVersion, applicationVersion);
            this.SetValue(FbxPropertyNames.Url, url);

            this.SetValue("Nodes", nodes);
        }

        /// <summary>
        /// Gets the root node name.
        /// </summary>
        public string Name
        {
            get
            {
                // Name has no setter, so the root node name stays as passed to the constructor.
                return this.GetValue("Name").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets the author.
        /// </summary>
        public string Author
        {
            get
            {
                return this.GetValue(FbxPropertyNames.Author).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.Author, value);
            }
        }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return this.GetValue(FbxPropertyNames.Comment).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.Comment, value);
            }
        }

        /// <summary>
        /// Gets the name of the original application that outputs this file.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return this.GetValue(FbxPropertyNames.ApplicationName).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.ApplicationName, value);
            }
        }

        /// <summary>
        /// Gets the vendor of the application that creates this file.
        /// </summary>
        public string ApplicationVendor
        {
            get
            {
                return this.GetValue(FbxPropertyNames.ApplicationVendor).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.ApplicationVendor, value);
            }
        }

        /// <summary>
        /// Gets a string containing the version of the application that creates this file.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return this.GetValue(FbxPropertyNames.ApplicationVersion).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.ApplicationVersion, value);
            }
        }

        /// <summary>
        /// Gets the e-mail address or web address (URL) of the creator of the file.
        /// </summary>
        public string Url
        {
            get
            {
                // Url is stored as a free string. Nothing here checks whether it holds an e-mail
                // or a web address.
                return this.GetValue(FbxPropertyNames.Url).ToClass<string>();
            }

            set
            {
                this.SetValue(FbxPropertyNames.Url, value);
            }
        }

        /// <summary>
        /// Gets the child nodes attached under model root.
        /// </summary>
        public FbxNode[] Nodes
        {
            get
            {
                // Nodes has no setter. It returns the value the constructor stored under the Nodes
                // key.
                return this.GetValue("Nodes").ToArray<FbxNode>();
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns>The properties.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // All six descriptors have Full access, matching the setters above. Each key must stay
            // identical to the one its getter and setter use.
            yield return new PropertyDescriptor(FbxPropertyNames.Author, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator);
            yield return new PropertyDescriptor(FbxPropertyNames.Comment, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Comment);
            // The three application entries and Url are described without a tag, unlike Author and
            // Comment.
            yield return new PropertyDescriptor(FbxPropertyNames.ApplicationName, MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(FbxPropertyNames.ApplicationVendor, MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(FbxPropertyNames.ApplicationVersion, MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(FbxPropertyNames.Url, MetadataPropertyType.String, PropertyAccessLevels.Full);
        }
    }
}
