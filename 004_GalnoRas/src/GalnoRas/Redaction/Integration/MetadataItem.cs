using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Threading;
using GalnoRas.Redaction.Redactions;

namespace GalnoRas.Redaction.Integration
{
    /// <summary>
    ///     Represents internal metadata item
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class MetadataItem : ISerializable
    {
        /// <summary>
        /// Handlers invoked when the metadata item is cloned.
        /// </summary>
        private MetadataItemComparer cloned;

        /// <summary>
        /// Gets or sets the original metadata name.
        /// </summary>
        /// <value>
        /// The original name.
        /// </value>
        public string OriginalName { get; set; }

        /// <summary>
        /// Gets or sets the child metadata item category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the filter by which this metadata item will be handled when building the dictionary of metadata items.
        /// </summary>
        /// <value>
        /// The filter.
        /// </value>
        public MetadataFilters Filter { get; set; }

        /// <summary>
        /// Gets or sets the metadata values if metadata item contains Microsoft Office standard metadata container.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public List<string> Values { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom metadata.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this instance is custom metadata; otherwise, <see langword="false" />.
        /// </value>
        public bool IsCustom { get; set; }

        /// <summary>
        /// Gets the actual value of this metadata item.
        /// </summary>
        /// <value>
        /// The actual value.
        /// </value>
        public string ActualValue
        {
            // Only the first value counts, and an empty list gives an empty string. Values must
            // not be null here.
            get { return Values.Count > 0 ? Values[0] : string.Empty; }
        }

        /// <summary>
        /// Performs actions neccessary to initialize internal collections.
        /// </summary>
        public MetadataItem()
        {
            // Values starts empty so that ActualValue and CreateClone can read it without a null
            // check.
            Values = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataItem"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected MetadataItem(SerializationInfo info, StreamingContext context)
        {
            OriginalName = (string)info.GetValue("OriginalName", typeof(string));
            Filter = (MetadataFilters)info.GetValue("Filter", typeof(MetadataFilters));
            IsCustom = (bool)info.GetValue("IsCustom", typeof(bool));
            Values = (List<string>)info.GetValue("Values", typeof(List<string>));
        }

        /// <summary>
        /// Adds a handler invoked when the metadata item is cloned.
        /// </summary>
        /// <param name="handler">The handler to add.</param>
        internal void AddCloneHandler(MetadataItemComparer handler)
        {
            // Lock-free add. The handler is combined with a snapshot, and the result is published
            // only if no other thread changed the field meanwhile; otherwise the loop retries with
            // the newer value.
            var current = cloned;
            MetadataItemComparer previous;
            do
            {
                previous = current;
                var combined = (MetadataItemComparer)Delegate.Combine(previous, handler);
                // CompareExchange returns the value held before the call. If it equals the
                // snapshot, the swap took place.
                current = Interlocked.CompareExchange(ref cloned, combined, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Removes a handler invoked when the metadata item is cloned.
        /// </summary>
        /// <param name="handler">The handler to remove.</param>
        internal void RemoveCloneHandler(MetadataItemComparer handler)
        {
            // Lock-free remove using the same retry scheme as AddCloneHandler. Removing a handler
            // that was never added leaves the list unchanged, and removing the last one sets the
            // field to null.
            var current = cloned;
            MetadataItemComparer previous;
            do
            {
                previous = current;
                var reduced = (MetadataItemComparer)Delegate.Remove(previous, handler);
                current = Interlocked.CompareExchange(ref cloned, reduced, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Returns a string that uniquely identifies this metadata item.
        /// </summary>
        /// <value>
        /// A string that uniquely identifies this metadata item.
        /// </value>
        public virtual string DictionaryKey
        {
            get
            {
                // Category "Doc", custom, name "Author" gives "Doc-Custom-Author". Without a
                // category the key is "Custom-Author".
                return string.Format("{0}{1}-{2}",
                            !string.IsNullOrEmpty(Category) ? Category + "-" : "",
                            IsCustom ? "Custom" : "BuiltIn",
                            OriginalName);
            }
        }

        /// <summary>
        /// Creates the clone.
        /// </summary>
        /// <returns>The cloned metadata item.</returns>
        public virtual MetadataItem CreateClone()
        {
            var clone = new MetadataItem
            {
                OriginalName = OriginalName,
                Category = Category,
                Filter = Filter,
                IsCustom = IsCustom
            };
            // Values are copied into the clone's own list, so later changes to one list do not
            // show in the other.
            clone.Values.AddRange(Values);
            // Handlers run only after the clone is filled and receive the source first, then the
            // clone. A handler that throws propagates out of CreateClone.
            var handlers = cloned;
            if (handlers != null)
            {
                handlers(this, clone);
            }

            return clone;
        }

        /// <summary>
        /// Gets the object used to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> object to serialize the target object into.</param>
        /// <param name="context">Reserved for future use. Specifies a <paramref name="context" /> to be included in the serialization process.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read by the deserializing constructor.
            info.AddValue("OriginalName", OriginalName, typeof(string));
            info.AddValue("Filter", Filter, typeof(MetadataFilters));
            info.AddValue("IsCustom", IsCustom, typeof(bool));
            info.AddValue("Values", Values, typeof(List<string>));
        }
    }
}
