using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Redaction using pattern-based metadata search.
	/// </summary>
	[ComVisible(false)]
	public class MetadataSearchRedaction : MetadataRedaction
	{
		/// <summary>
		/// Creates a redaction using pattern-based metadata values and key search.
		/// </summary>
		/// <param name="valueRegex">Value expression to replace.</param>
		/// <param name="replacement">Replacement value.</param>
		/// <param name="keyRegex">Optional key expression to replace.</param>
		public MetadataSearchRedaction(Regex valueRegex, string replacement, Regex keyRegex)
			: base(MetadataFilters.All)
		{
			// The base filter is All, so every metadata item, including Unknown ones, reaches
			// IsApplicableTo.
			Replacement = replacement;
			ValueExpression = valueRegex;
			if (keyRegex != null)
				KeyExpression = keyRegex;
		}

		/// <summary>
		/// Value regular expression
		/// </summary>
		public Regex ValueExpression { get; private set; }

		/// <summary>
		/// Replacement string
		/// </summary>
		public string Replacement { get; private set; }

		/// <summary>
		/// Key regular expression
		/// </summary>
		public Regex KeyExpression { get; private set; }

		/// <summary>
		/// Gets redaction description
		/// </summary>
		public override string Description
		{
			get
			{
				string filter = KeyExpression != null ? String.Format("keys \"{0}\", values \"{1}\"", KeyExpression, ValueExpression) : String.Format("values \"{0}\"", ValueExpression);

				return String.Format("{0} (serching for {1} in \"{2}\")", base.Description, filter, Filter.ToString());
			}
		}

		/// <summary>
		/// Tests if metadata item value matches a pattern.
		/// </summary>
		/// <param name="item">Metadata item to test.</param>
		/// <returns>True if metadata item value matches a pattern, false otherwise.</returns>
		protected override bool IsApplicableTo(MetadataItem item)
		{
			// A null key expression means only values are tested. Otherwise the key must match and
			// at least one value must match too.
			if (KeyExpression == null || (KeyExpression != null && KeyExpression.IsMatch(item.OriginalName)))
				foreach (string value in item.Values)
					if (ValueExpression.IsMatch(value))
						return true;

			return false;
		}

		/// <summary>
		/// Applies redaction on the metadata item.
		/// </summary>
		/// <param name="item">Metadata item to apply redaction on.</param>
		/// <param name="metadata">Object to store metadata change in.</param>
		/// <returns>The result of redaction.</returns>
		protected override RedactorLogEntry ApplyTo(MetadataItem item, IMetadataAccess metadata)
		{
            var formatInstance = metadata as DocumentFormatInstance;

            int i;
            MetadataItem newItem;
            bool changed;
            string newValue;
            RedactionTextBuilder replacement;
            // A new limiter is made for each item, for the Metadata licence level.
            TrialLimiter limiter = TrialLimiter.CreateForCurrentMode();

            if (IsApplicableTo(item))
            {
                changed = false;
                // Values are edited on a clone. The document changes only through ChangeMetadata,
                // and only when at least one value was rewritten.
                newItem = item.CreateClone();
                for (i = 0; i < newItem.Values.Count; i++)
                {
                    newValue = newItem.Values[i];
                    if (ValueExpression.IsMatch(newValue))
                    {
                        // Only matching values are rebuilt. Each matched portion can be rejected
                        // through the document's IsRedactionAccepted callback.
                        replacement = PortionRedactionFactory.Create(newValue, ValueExpression, Replacement, limiter, LicenseLevel2.Metadata);
                        replacement.Apply(new RedactionTextBuilder.RedactionCallback(formatInstance.IsRedactionAccepted), RedactionType.Metadata);
                        newItem.Values[i] = replacement.ToString();
                        changed = true;
                    }
                }
                if (changed)
                    return new RedactorLogEntry(this, metadata.ChangeMetadata(newItem));
            }

            // Also reached when no value was rewritten. The message then says the item is not
            // applicable.
            return new RedactorLogEntry(this, RedactionResult.Skipped(String.Format("Not applicable metadata item: {0}", item.OriginalName)));
        }
	}
}
