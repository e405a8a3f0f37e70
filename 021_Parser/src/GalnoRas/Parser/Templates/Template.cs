using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a document template.
    /// </summary>
    public sealed class Template : IEnumerable<TemplateItem>
    {
        private readonly List<TemplateItem> items;
        private readonly bool isOcrCompatible;
        private TemplateOptions options;

        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        /// <param name="items">The collection of the fields and tables.</param>
        /// <param name="options">The template options.</param>
        public Template(IEnumerable<TemplateItem> items, TemplateOptions options)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            // Copies the caller's sequence so later changes to it do not affect this template.
            this.items = new List<TemplateItem>(items);
            SetOptions(options);
            // Runs before the OCR check so that check never meets a null item.
            VerifyItemNameUniqueness();
            isOcrCompatible = GetIsOcrCompatible();
        }

        /// <summary>
        /// Gets a value indicating whether a template is OCR compatible.
        /// </summary>
        public bool IsOcrCompatible => isOcrCompatible;

        /// <summary>
        /// Gets the count of the fields in a template.
        /// </summary>
        public int Count => items.Count;

        /// <summary>
        /// Gets the template item object at the specified position.
        /// </summary>
        public TemplateItem this[int index] => items[index];

        /// <summary>
        /// Gets template options..
        /// </summary>
        public TemplateOptions Options => options;

        private void SetOptions(TemplateOptions options)
        {
            this.options = options;
        }

        /// <summary>
        /// Loads a template from a file.
        /// </summary>
        /// <param name="filePath">The path to the input file.</param>
        public static Template Load(string filePath)
        {
            using (Stream docStream = File.OpenRead(filePath))
            {
                return Load(docStream);
            }
        }

        /// <summary>
        /// Loads a template from a stream.
        /// </summary>
        /// <param name="stream">The stream to read the data from.</param>
        public static Template Load(Stream stream)
        {
            return TemplateSerializer.ReadTemplate(stream);
        }

        /// <summary>
        /// Saves the template to a file.
        /// </summary>
        /// <param name="filePath">The path where to save the template.</param>
        public void Save(string filePath)
        {
            using (Stream docStream = File.Create(filePath))
            {
                Save(docStream);
            }
        }

        /// <summary>
        /// Saves the template to a stream.
        /// </summary>
        /// <param name="stream">The stream where to save the template.</param>
        public void Save(Stream stream)
        {
            TemplateSerializer.WriteTemplate(this, stream);
        }

        public IEnumerator<TemplateItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Names are compared in upper case, so "Total" and "TOTAL" count as duplicates. Item order
        /// matters because a linked field may only refer to a name added earlier in this loop.
        /// </summary>
        private void VerifyItemNameUniqueness()
        {
            List<string> itemNames = new List<string>();
            foreach (var item in items)
            {
                // A null item is rejected here rather than failing later with a null reference.
                if (item == null)
                    throw new ArgumentException("Template item cannot be null.");

                if (itemNames.Contains(item.Name.ToUpperInvariant()))
                    throw new ArgumentException("Not unique field name: ");

                // A linked field must refer to a field declared before it.
                var field = item as TemplateField;
                if (field != null && field.Position is TemplateLinkedPosition)
                {
                    var linkedPosition = field.Position as TemplateLinkedPosition;
                    // A link to the field itself also fails, because its own name is added only
                    // after this check.
                    if (!itemNames.Contains(linkedPosition.LinkedFieldName.ToUpperInvariant()))
                        throw new ArgumentException("Cannot find the field to link: ");
                }

                itemNames.Add(item.Name.ToUpperInvariant());
            }
        }

        /// <summary>
        /// The template is OCR compatible only when every item is a fixed-position field, a table
        /// or a barcode. Linked and regex fields make it incompatible, and an empty template counts
        /// as compatible.
        /// </summary>
        private bool GetIsOcrCompatible()
        {
            foreach (var item in items)
            {
                if (item is TemplateField && (item as TemplateField).Position is TemplateFixedPosition)
                    continue;

                if (!(item is TemplateTable) && !(item is TemplateBarcode))
                    return false;
            }

            return true;
        }
    }
}
