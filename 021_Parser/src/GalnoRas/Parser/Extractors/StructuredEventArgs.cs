using System;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Provides properties of the document element.
    /// </summary>
    /// <typeparam name="T">The structured element properties type.</typeparam>
    public class StructuredEventArgs<T> : EventArgs where T: StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuredEventArgs{T}"/> class.
        /// </summary>
        /// <param name="properties">The structured element properties.</param>
        public StructuredEventArgs(T properties)
        {
            // Rejecting null here means handlers can always read Properties without a null check.
            if (properties == null)
            {
                throw new ArgumentNullException(ch.ajc(1412572623));
            }
            this.Properties = properties;
        }

        /// <summary>
        /// Gets the structured element properties.
        /// </summary>
        public T Properties { get; }
    }
}
