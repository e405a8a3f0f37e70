using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a parsing template.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class Template : IEnumerable<TemplateItem>
    {
        /// <summary>
        /// Template items
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly List<TemplateItem> items;
        
        /// <summary>
        /// Options
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TemplateOptions options;
        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <param name="options">Options.</param>
        /// <exception cref="System.ArgumentNullException">
        /// items
        /// </exception>
        public Template(IEnumerable<TemplateItem> items, TemplateOptions options)
        {
            // A null item list throws here. The options are stored as given, and a null options
            // value is accepted.
            if (items == null) { throw new ArgumentNullException("items"); }
            // The caller's sequence is copied into a new list, so adding or removing items there
            // later does not change this template. The items themselves are shared, not cloned.
            this.items = new List<TemplateItem>(items);
            this.SetOptions(options);

            // Validation runs on the copied list, so it checks exactly what the template will
            // enumerate and save.
            this.ValidateItems();
        }

        /// <summary>
        /// Gets items count.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get { return this.items.Count; } }

        /// <summary>
        /// Gets the item on specified position.
        /// </summary>
        /// <value>The item.</value>
        /// <param name="index">Item index.</param>
        /// <returns>Template item.</returns>
        public TemplateItem this[int index]
        {
            get { return this.items[index]; }
        }

        /// <summary>
        /// Gets template options.
        /// </summary>
        /// <value>The options.</value>
        public TemplateOptions Options
        {
            get { return this.options; }
        }

        /// <summary>
        /// Sets the options.
        /// </summary>
        /// <param name="options">Options.</param>
        private void SetOptions(TemplateOptions options)
        {
            this.options = options;
        }

        /// <summary>
        /// Loads the specified template from file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Template instance.</returns>
        public static Template Load(string filePath)
        {
            Template result = null;

            // The file stream is closed even when reading the template throws.
            using (Stream fs = File.OpenRead(filePath))
            {
                result = Load(fs);
            }

            return result;
        }

        /// <summary>
        /// Loads the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>Template instance.</returns>
        public static Template Load(Stream stream)
        {
            return TemplateSerializer.ReadTemplate(stream);
        }

        /// <summary>
        /// Saves the specified template to the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void Save(string filePath)
        {
            // File.Create overwrites an existing file. The stream is closed even if writing fails
            // part way.
            using (Stream str = File.Create(filePath))
            {
                this.Save(str);
            }
        }

        /// <summary>
        /// Saves the specified template to the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Save(Stream stream)
        {
            TemplateSerializer.WriteTemplate(this, stream);
        }

        /// <summary>
        /// Gets enumerator.
        /// </summary>
        /// <returns>Template items collection enumerator.</returns>
        public IEnumerator<TemplateItem> GetEnumerator()
        {
            // Items are enumerated in constructor order, which is the order ValidateItems checked.
            return this.items.GetEnumerator() as IEnumerator<TemplateItem>;
        }

        /// <summary>
        /// Gets enumerator.
        /// </summary>
        /// <returns>Template items collection enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator() as IEnumerator<TemplateItem>;
        }

        /// <summary>
        /// Walks the items in order and keeps the upper-cased names seen so far. Names are compared
        /// case-insensitively, so "Total" and "TOTAL" clash. A linked position must name an item
        /// that appears earlier. For example, [A, B linked to A] passes, but [B linked to A, A]
        /// throws.
        /// </summary>
        private void ValidateItems()
        {
            TemplateItem item = null;
            List<string> items = new List<string>();

            foreach (TemplateItem itemTemp in this.items)
            {
                item = itemTemp;
                if (item == null) { throw new ArgumentException("Template item can't be null"); }

                // The duplicate check runs before the link check, so a repeated name is reported
                // first.
                if (items.Contains(item.Name.ToUpperInvariant())) { throw new ArgumentException("Template item must have unique name"); }
                else
                {
                    TemplateField field = item as TemplateField;
                    if (field != null)
                    {
                        if (field.Position is TemplateLinkedPosition)
                        {
                            TemplateLinkedPosition linkedPosition = (field.Position as TemplateLinkedPosition);
                            // The list holds the names of all earlier items, so the target may be
                            // a barcode or table as well as a field.
                            if (!items.Contains(linkedPosition.LinkedFieldName.ToUpperInvariant()))
                            {
                                throw new ArgumentException("Linked field must contains in the template");
                            }
                        }
                    }

                    // The name is added only after the link check, so a field that links to itself
                    // is rejected.
                    items.Add(item.Name.ToUpperInvariant());
                }
            }
        }
    }
}
