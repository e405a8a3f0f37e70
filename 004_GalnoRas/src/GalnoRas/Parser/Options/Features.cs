/*
 * Answers which capabilities a parser supports by forwarding feature names to an IDocumentParser.
 * Each named property is a shortcut that passes its own name as the string, so reading Toc calls
 * SupportsFeature("Toc"). Nothing is cached, so every property read asks the provider again and
 * the answer follows its current state.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
	[ComVisible(false)]
	public sealed class Features
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDocumentParser featureProvider;

		/// <summary>
		/// Only internal code can construct this, and a null provider throws here so later calls
		/// never dereference null.
		/// </summary>
		internal Features(IDocumentParser featureProvider)
		{
			if (featureProvider == null)
			{
				throw new ArgumentNullException("featureProvider");
			}
			this.featureProvider = featureProvider;
		}

		public bool IsFeatureSupported(string featureName)
		{
			// Null or unrecognised names go straight to the provider, and its answer is returned
			// unchanged.
			return featureProvider.SupportsFeature(featureName);
		}

		public bool Text => IsFeatureSupported("Text");

		public bool TextPage => IsFeatureSupported("TextPage");

		public bool FormattedText => IsFeatureSupported("FormattedText");

		public bool FormattedTextPage => IsFeatureSupported("FormattedTextPage");

		public bool Search => IsFeatureSupported("Search");

		public bool Highlight => IsFeatureSupported("Highlight");

		public bool Structure => IsFeatureSupported("Structure");

		public bool Toc => IsFeatureSupported("Toc");

		public bool Container => IsFeatureSupported("Container");

		public bool Metadata => IsFeatureSupported("Metadata");

		public bool TextAreas => IsFeatureSupported("TextAreas");

		public bool Images => IsFeatureSupported("Images");

		public bool Hyperlinks => IsFeatureSupported("Hyperlinks");

		public bool Barcodes => IsFeatureSupported("Barcodes");

		public bool Tables => IsFeatureSupported("Tables");

		public bool ParseByTemplate => IsFeatureSupported("ParseByTemplate");

		public bool ParseForm => IsFeatureSupported("ParseForm");

		public bool Preview => IsFeatureSupported("Preview");

		public bool PagePreview => IsFeatureSupported("PagePreview");

		public bool Ocr => IsFeatureSupported("Ocr");

		public bool Worksheet => IsFeatureSupported("Worksheet");
	}
}
