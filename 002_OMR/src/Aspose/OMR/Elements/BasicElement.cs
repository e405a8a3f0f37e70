#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

#endregion

namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Defines a base class used for building OMR recognition elements.
    /// </summary>
    public abstract class BasicElement
    {
        #region Fields

        private readonly IList<ElementProperty> properties = 
            new List<ElementProperty>();

        private string name;
        private PointF position;
        private SizeF size;

        #endregion

        #region Base Members

        /// <summary>
        /// Initializes a new instance of the BasicElement class.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="size"></param>
        protected BasicElement(string name, PointF position, SizeF size)
        {
            // Name goes through its setter, so a null name fails construction.
            this.Name = name;
            this.Position = position;
            this.Size = size;

            // Every element has the general section; derived constructors then add their own
            // sections after it.
            this.AddMainProperty(Constants.GeneralSection, Constants.NameProp);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the position of element's area's upper-left corner.
        /// </summary>
        public PointF Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Gets or sets the size of element's area.
        /// </summary>
        public SizeF Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Gets or sets the name of this element.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// The specified value of the Name property is a null reference.</exception>
        public string Name
        {
            get { return this.name; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }

                this.name = value;
            }
        }

        /// <summary>
        /// Extracts data from the specified image using this element
        /// and configuration settings.
        /// </summary>
        /// <param name="image">The image to process.</param>
        /// <param name="config"></param>
        /// <returns></returns>
        public abstract string ExtractData(OmrImage image, OmrConfig config);

        #endregion

        #region Internal Members

        /// <summary>
        /// Gets the list of all properties of this element.
        /// </summary>
        internal IList<ElementProperty> Properties()
        {
            return this.properties;
        }

        /// <summary>
        /// Returns all general properties of this element.
        /// </summary>
        public virtual StringDictionary SaveProperties()
        {
            return new StringDictionary();
        }

        /// <summary>
        /// Loads all general properties of this element
        /// from the specified collection.
        /// </summary>
        /// <param name="properties">The collection to read properties from.</param>
        public virtual void LoadProperties(StringDictionary properties)
        {
        }

        internal void AddMainProperty(string section, string name)
        {
            this.Properties().Add(new ElementProperty(section, name));
        }

        /// <summary>
        /// Rebuilds the general key/value dictionary from child entries and passes it to
        /// LoadProperties. A duplicate key makes StringDictionary.Add throw.
        /// </summary>
        internal virtual void FillChildProperties(
            ElementProperty property, IList<StringDictionary> children)
        {
            if (property.Section() == Constants.GeneralSection)
            {
                var props = new StringDictionary();
                foreach(var entry in children)
                {
                    var key = entry[Constants.PropKey];
                    var val = entry[Constants.PropValue];
                    props.Add(key, val);
                }

                this.LoadProperties(props);
            }
        }

        /// <summary>
        /// Splits the dictionary from SaveProperties into one child entry per key, the inverse of
        /// FillChildProperties.
        /// </summary>
        internal virtual IList<StringDictionary> SaveChildProperties(
            ElementProperty property)
        {
            var properties = new List<StringDictionary>();

            if (property.Section() == Constants.GeneralSection)
            {
                StringDictionary child;
                var props = this.SaveProperties();
                foreach (string key in props.Keys)
                {
                    var value = (string)props[key];

                    child = new StringDictionary();
                    child.Add(Constants.PropKey, key);
                    child.Add(Constants.PropValue, value);

                    properties.Add(child);
                }
            }

            return properties;
        }

        #endregion
    }
}
