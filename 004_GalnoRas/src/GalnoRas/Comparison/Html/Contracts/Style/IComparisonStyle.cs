using System;
using System.Collections.Generic;

namespace GalnoRas.Comparison.Html.Contracts.Style
{
	/// <summary>
	/// The Concrete Style interface.
	/// </summary>
	internal interface IComparisonStyle : ICloneable
	{
		/// <summary>
		/// Gets Full CSS of the Style.
		/// </summary>
		/// <returns>The Full CSS String. </returns>
		string GetFullCss();

		/// <summary>
		/// Gets or sets the list of styles.
		/// </summary>
		List<KeyValuePair<string, string>> StyleList { get; set; }

		/// <summary>
		/// Sets Value of the CSS Property.
		/// </summary>
		/// <param name="key"> The key. </param>
		/// <param name="value"> The value. </param>
		void SetStyleValue(string key, string value);

		/// <summary>
		/// Sets the Source Style.
		/// </summary>
		/// <param name="styleName"> The style name. </param>
		void SetSourceStyle(string styleName);

		/// <summary>
		/// Resets the CSS to Its Source.
		/// </summary>
		void EraseCssStyle();
	}
}
