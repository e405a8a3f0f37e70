using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Implements redaction using pattern-based metadata search.
	/// </summary>
	[ComVisible(false)]
	public abstract class MetadataRedaction : Redaction
	{
		/// <summary>
		/// This method must be implemented by derived class.
		/// </summary>
		/// <param name="item">Metadata item to test the redaction.</param>
		/// <returns>True if the redaction can be applied to a given metadata item, false otherwise.</returns>
		protected abstract bool IsApplicableTo(MetadataItem item);

		/// <summary>
		/// This method must be implemented by derived class.
		/// </summary>
		/// <param name="item">Metadata item to apply the redaction on.</param>
		/// <param name="metadata">Metadata access object to apply the metadata change on.</param>
		/// <returns>
		/// Result of redaction action.
		/// May not be null.
		/// Must indicate success, failure or neither as in case of <see cref="RedactionResult.Skipped(string)"/> methods.
		/// </returns>
		protected abstract RedactorLogEntry ApplyTo(MetadataItem item, IMetadataAccess metadata);

		/// <summary>
		/// Creates a new instance of metadata redaction.
		/// </summary>
		/// <param name="filter">Metadata filter to apply redaction on.</param>
		protected MetadataRedaction(MetadataFilters filter)
		{
			Filter = filter;
		}

		/// <summary>
		/// Metadata filter to apply redaction on.
		/// </summary>
		public MetadataFilters Filter { get; set; }

        /// <summary>
        /// Gets metadata items matching filter.
        /// </summary>
        /// <param name="source">List of metadata items from document.</param>
        /// <returns>List of metadata items for this redaction.</returns>
        protected List<MetadataItem> ApplyFilter(MetadataCollection source)
        {
            MetadataItem item;
            List<MetadataItem> items = new List<MetadataItem>();
            foreach (MetadataItem target in source.Values)
            {
                item = target;

                // Items with an Unknown filter are kept only when Filter includes every bit of
                // All.
                if (item.Filter == MetadataFilters.Unknown)
                {
                    if ((Filter & MetadataFilters.All) != MetadataFilters.All)
                        continue;
                    items.Add(item);
                    continue;
                }

                // A known item is kept when it shares any bit with Filter, or when Filter covers
                // All.
                if ((Filter & item.Filter) != 0 || (Filter & MetadataFilters.All) == MetadataFilters.All)
                    items.Add(item);
            }
            return items;
        }

		/// <summary>
		/// Applies redaction to an <see cref="GalnoRas.Redaction.Redactor"/>
		/// </summary>
		/// <param name="formatInstance">Document instance.</param>
		/// <returns>Log entry for this redaction.</returns>
		public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
		{
			var entry = new RedactionLogger(this);

			IMetadataAccess metadata = formatInstance as IMetadataAccess;
			// A zero Filter selects nothing, so such a document gets the same skip as one without
			// metadata access.
			if (metadata != null && Filter != 0)
			{
				foreach (MetadataItem oldItem in ApplyFilter(metadata.GetMetadata()))
				{
					RedactionResult result = null;
					// Only applicable items spend a Metadata licence unit. The others are still
					// logged, with a null result.
					if (IsApplicableTo(oldItem))
					{
						if (entry.GetContext().TryConsume(LicenseLevel2.Metadata))
						{
							result = ApplyTo(oldItem, metadata).Result;
						}
						else
						{
							result = RedactionResult.Skipped(entry.GetContext().GetTrialMessage());
						}
					}
					// Results are logged under each item's original name, in filter order.
					entry.LogResult( oldItem.OriginalName, result);
				}

				return entry.BuildLogEntry();
			}

			return new RedactorLogEntry(this, RedactionResult.Skipped("This document does not support metadata redaction"));
		}
	}
}
