/*
 * Holds the scene-level metadata read from a COLLADA model: the root node name, the child node
 * list, and five editable fields for creation time, modification time, author, comment and title.
 * The constructor writes every value into the inherited store with SetValue, and each property
 * reads it back by key with GetValue, so getters and setters share that store as their only state.
 * FetchKnownPropertyDescriptors describes only the five editable fields, with Full access and
 * common tags. Name and Nodes sit under plain literal keys and have no setters.
 */
namespace GalnoRas.Metadata.Formats.ThreeD.Dae
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;

    /// <summary>
    /// Contains common 3D properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class DaePackage : CustomPackage
    {
        /// <summary>
        /// Times arrive as nullable values, so a scene without asset information stores null for
        /// them here.
        /// </summary>
        internal DaePackage(string name, DateTime? creationTime, DateTime? modificationTime, string author, string comment, string title, DaeNode[] nodes)
            : base(MetadataType.Dae)
        {
            this.SetValue("Name", name);

            this.SetValue(DaePropertyNames.CreationTime, creationTime);
            this.SetValue(DaePropertyNames.ModificationTime, modificationTime);
            this.SetValue(DaePropertyNames.Author, author);
            this.SetValue(DaePropertyNames.Comment, comment);
            this.SetValue(DaePropertyNames.Title, title);

            // Nodes is kept under the literal key "Nodes", outside the descriptor list, so it is
            // not exposed as a tagged property.
            this.SetValue("Nodes", nodes);
        }

        /// <summary>
        /// Gets the root node name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetValue("Name").ToClass<string>();
            }
        }

        /// <summary>
        /// Gets time of the creation.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                // DateTime.MinValue is passed to ToStruct as the fallback, so this non-nullable
                // property can still be read when the constructor stored a null time.
                return this.GetValue(DaePropertyNames.CreationTime).ToStruct<DateTime>(DateTime.MinValue);
            }

            set
            {
                // The setter writes through SetValue to the same key the descriptor uses.
                // DaeRootPackage reads these properties back when saving, so edits made here are
                // what reach the saved scene.
                this.SetValue(DaePropertyNames.CreationTime, value);
            }
        }

        /// <summary>
        /// Gets time of last modification.
        /// </summary>
        public DateTime ModificationTime
        {
            get
            {
                return this.GetValue(DaePropertyNames.ModificationTime).ToStruct<DateTime>(DateTime.MinValue);
            }

            set
            {
                this.SetValue(DaePropertyNames.ModificationTime, value);
            }
        }

        /// <summary>
        /// Gets the author.
        /// </summary>
        public string Author
        {
            get
            {
                return this.GetValue(DaePropertyNames.Author).ToClass<string>();
            }

            set
            {
                this.SetValue(DaePropertyNames.Author, value);
            }
        }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return this.GetValue(DaePropertyNames.Comment).ToClass<string>();
            }

            set
            {
                this.SetValue(DaePropertyNames.Comment, value);
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.GetValue(DaePropertyNames.Title).ToClass<string>();
            }

            set
            {
                this.SetValue(DaePropertyNames.Title, value);
            }
        }

        /// <summary>
        /// Gets the child nodes attached under model root.
        /// </summary>
        public DaeNode[] Nodes
        {
            get
            {
                return this.GetValue("Nodes").ToArray<DaeNode>();
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns>The properties.</returns>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // CreationTime maps to Tags.Time.Created and ModificationTime to Tags.Time.Modified,
            // so tag-based queries reach them without the COLLADA-specific key names.
            yield return new PropertyDescriptor(DaePropertyNames.CreationTime, MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Created);
            yield return new PropertyDescriptor(DaePropertyNames.ModificationTime, MetadataPropertyType.DateTime, PropertyAccessLevels.Full, Tags.Time.Modified);
            yield return new PropertyDescriptor(DaePropertyNames.Author, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Creator);
            yield return new PropertyDescriptor(DaePropertyNames.Comment, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Comment);
            yield return new PropertyDescriptor(DaePropertyNames.Title, MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Title);
        }
    }
}
