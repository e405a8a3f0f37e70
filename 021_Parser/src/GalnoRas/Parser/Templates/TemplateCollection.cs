using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// A collection of a templates used in the field extraction tasks.
    /// </summary>
    public class TemplateCollection : IEnumerable<Template>
    {
        private readonly List<Template> templates;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCollection"/> class.
        /// </summary>
        public TemplateCollection()
        {
            templates = new List<Template>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCollection"/> class.
        /// </summary>
        /// <param name="templates">The template list.</param>
        public TemplateCollection(IEnumerable<Template> templates)
        {
            // The list is copied, and null entries are not rejected here, unlike Add. A null
            // sequence throws.
            this.templates = new List<Template>(templates);
        }

        /// <summary>
        /// Gets the number of templates.
        /// </summary>
        public int Count => templates.Count;

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <param name="index">The template index.</param>
        public Template Get(int index)
        {
            return templates[index];
        }

        /// <summary>
        /// Adds a new template to a template collection.
        /// </summary>
        /// <param name="template">A template.</param>
        public void Add(Template template)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template));

            this.templates.Add(template);
        }

        /// <summary>
        /// Removes a template from a collection.
        /// </summary>
        /// <param name="index">The position of a template.</param>
        public void RemoveAt(int index)
        {
            this.templates.RemoveAt(index);
        }

        /// <summary>
        /// Removes a template from a collection.
        /// </summary>
        /// <param name="template">A template.</param>        
        public bool Remove(Template template)
        {
            // Removes only the first matching occurrence and returns false when the template is
            // not found.
            return this.templates.Remove(template);
        }

        /// <summary>
        /// Removes all items from a collection.
        /// </summary>
        public void Clear()
        {
            this.templates.Clear();
        }

        public IEnumerator<Template> GetEnumerator()
        {
            return this.templates.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
