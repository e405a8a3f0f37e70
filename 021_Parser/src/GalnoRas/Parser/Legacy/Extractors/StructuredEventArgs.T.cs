namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;

    /// <summary>
    /// Defines common event args of structured elements.
    /// </summary>
    /// <typeparam name="T">Specialized properties type.</typeparam>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public class StructuredEventArgs<T> : EventArgs
        where T : StructuredElementProperties
    {
        private T properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructuredEventArgs{T}"/> class.
        /// </summary>
        /// <param name="properties">The properties of element.</param>
        public StructuredEventArgs(T properties)
        {
            // The null check runs before assignment, so Properties is never null for a constructed
            // instance.
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }

            this.Properties = properties;
        }

        /// <summary>
        /// Gets the properties of structured element. Fully defined by constructor.
        /// </summary>
        public T Properties
        {
            get { return this.properties; }

            private set { this.properties = value; }
        }
    }
}
