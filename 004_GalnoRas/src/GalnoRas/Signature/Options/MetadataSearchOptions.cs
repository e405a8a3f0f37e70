/*
 * Search options for metadata signatures: the base class is given SignatureType.Metadata, the page
 * is fixed to 1, and the name filter starts empty with Exact matching. MatchesSignature decides
 * whether one metadata entry name counts as a hit. It rejects names that the given collection
 * already holds or that SignKeys recognises as signature or info entries. For any other name, an
 * empty Name accepts it, and a non-empty Name is compared without regard to case, following
 * NameMatchType.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class MetadataSearchOptions : SearchOptions
	{
		private string name;

		private TextMatchType nameMatchType;

		private bool includeBuiltinProperties;

		private IDataEncryption dataEncryption;

		/// <summary>
		/// Starts as true and is read only through GetAllowWildcards; MatchesSignature does not
		/// look at it.
		/// </summary>
		private bool allowWildcards = true;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public TextMatchType NameMatchType
		{
			get
			{
				return nameMatchType;
			}
			set
			{
				nameMatchType = value;
			}
		}

		public bool IncludeBuiltinProperties
		{
			get
			{
				return includeBuiltinProperties;
			}
			set
			{
				includeBuiltinProperties = value;
			}
		}

		public IDataEncryption DataEncryption
		{
			get
			{
				return dataEncryption;
			}
			set
			{
				dataEncryption = value;
			}
		}

		public MetadataSearchOptions()
			: base(SignatureType.Metadata)
		{
			base.PageNumber = 1;
			Name = string.Empty;
			NameMatchType = TextMatchType.Exact;
		}

		/// <summary>
		/// Always returns the single page 1, whatever pagesCount is.
		/// </summary>
		internal override List<int> GetPageNumbers(int pagesCount)
		{
			List<int> list = new List<int>();
			list.Add(1);
			return list;
		}

		internal bool MatchesSignature(MetadataSignatureCollection signatures, string signatureName)
		{
			// Example: with Name "Auth" and StartsWith, the name "Author" matches if the
			// collection lacks it and SignKeys does not claim it, while "Title" does not match.
			if (!signatures.Contains(signatureName) && !SignKeys.IsSignatureEntry(signatureName) && !SignKeys.IsInfoEntry(signatureName))
			{
				if (!string.IsNullOrEmpty(Name))
				{
					switch (NameMatchType)
					{
					case TextMatchType.Exact:
						return signatureName.ToLower().Equals(Name.ToLower());
					case TextMatchType.StartsWith:
						return signatureName.ToLower().StartsWith(Name.ToLower());
					case TextMatchType.EndsWith:
						return signatureName.ToLower().EndsWith(Name.ToLower());
					case TextMatchType.Contains:
						return signatureName.ToLower().Contains(Name.ToLower());
					}
					// Any NameMatchType outside the four handled cases matches nothing.
					return false;
				}
				// An empty or null Name works as a wildcard and accepts every name that passed the
				// exclusions above.
				return true;
			}
			return false;
		}

		internal bool GetAllowWildcards()
		{
			return allowWildcards;
		}

		internal void SetAllowWildcards(bool value)
		{
			allowWildcards = value;
		}
	}
}
