/*
 * Gathers the parts of a page style used in comparisons, namely its names, coordinates, page
 * settings, print style and reviewer ID, each behind a plain settable property with no checks.
 */
using System;
using GalnoRas.Comparison.Diagram.ComparisonPageStyleElement;

namespace GalnoRas.Comparison.Diagram
{
	internal class ComparisonPageStyle : ConnectorStyle, ComparisonStyle2
	{
		private ICoordinates coordinates;

		private IPageSettings pageProperties;

		private IPrintStyle pagePrintStyle;

		private int reviewerId;

		private INamed3 names;

		/// <summary>
		/// Starts with empty names, default coordinates and page settings, no print style and a
		/// reviewer ID of 0; any part can be swapped later through its setter.
		/// </summary>
		internal ComparisonPageStyle()
		{
			names = new ComparisonPageStyleElement.ComparisonPageName();
			coordinates = new ComparisonPageStyleElement.ComparisonPageCoordinates();
			pageProperties = new ComparisonPageStyleElement.ComparisonPageProperties();
			PagePrintStyle = null;
		}

		public ICoordinates Coordinates
		{
			get
			{
				return coordinates;
			}
			set
			{
				coordinates = value;
			}
		}

		public IPageSettings PageProperties
		{
			get
			{
				return pageProperties;
			}
			set
			{
				pageProperties = value;
			}
		}

		public IPrintStyle PagePrintStyle
		{
			get
			{
				return pagePrintStyle;
			}
			set
			{
				pagePrintStyle = value;
			}
		}

		public int ReviewerID
		{
			get
			{
				return reviewerId;
			}
			set
			{
				reviewerId = value;
			}
		}

		public INamed3 Names
		{
			get
			{
				return names;
			}
			set
			{
				names = value;
			}
		}
	}
}
