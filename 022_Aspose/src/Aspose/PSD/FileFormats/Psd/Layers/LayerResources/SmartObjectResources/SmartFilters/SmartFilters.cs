using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters
{
	/// <summary>
	/// The smart filters for smart object.
	/// E.g. Gaussian Blur.
	/// <para>These smart filters are applied only to smart objects, not regular layers.</para>
	/// </summary>
	public partial class SmartFilters
	{
		private readonly SmartObjectResource _resource;
		private bool _isEnabled;
		private bool _isValidAtPosition;
		private bool _isMaskEnabled;
		private bool _isMaskLinked;
		private bool _isMaskExtendWithWhite;
		private List<SmartFilter> _smartFilters;

		/// <summary>
		/// The setters run before Initialize, so Initialize sees an empty filter list and these
		/// defaults.
		/// </summary>
		internal SmartFilters(SmartObjectResource resource)
		{
			_resource = resource;
			SetFilters(new List<SmartFilter>());
			SetIsEnabled(true);
			SetIsMaskEnabled(true);
			SetIsMaskExtendWithWhite(true);
			// IsMaskLinked is not set here, so it stays false unless Initialize changes it.
			SetIsValidAtPosition(true);
			Initialize();
		}

		/// <summary>
		/// If <see langword="true"/> then smart filters are enabled. Always true in new instance.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
		}

		private void SetIsEnabled(bool value)
		{
			_isEnabled = value;
		}

		/// <summary>
		/// True if filter effects are valid in the current (top) position of the smart object that contains them; otherwise, false.
		/// Always true in new instance.
		/// </summary>
		public bool IsValidAtPosition
		{
			get
			{
				return _isValidAtPosition;
			}
		}

		private void SetIsValidAtPosition(bool value)
		{
			_isValidAtPosition = value;
		}

		/// <summary>
		/// True if this mask is enabled to hide or show smart filters in current smart filters; otherwise, false.
		/// </summary>
		public bool IsMaskEnabled
		{
			get
			{
				return _isMaskEnabled;
			}
		}

		private void SetIsMaskEnabled(bool value)
		{
			_isMaskEnabled = value;
		}

		/// <summary>
		/// True if smart filter and smart filer mask are linked (if you move one, another is also moved); otherwise, false.
		/// </summary>
		public bool IsMaskLinked
		{
			get
			{
				return _isMaskLinked;
			}
		}

		private void SetIsMaskLinked(bool value)
		{
			_isMaskLinked = value;
		}

		/// <summary>
		/// True if smart filter will extend beyond the edges of the smart object; otherwise, false.
		/// </summary>
		public bool IsMaskExtendWithWhite
		{
			get
			{
				return _isMaskExtendWithWhite;
			}
		}

		private void SetIsMaskExtendWithWhite(bool value)
		{
			_isMaskExtendWithWhite = value;
		}

		/// <summary>
		/// Gets or sets the smart filters for this smart object.
		/// E.g. Gaussian Blur.
		/// <para>These smart filters are applied only to smart objects, not regular layers.</para>
		/// </summary>
		public Filters.SmartFilter[] Filters
		{
			get
			{
				// Returns a new array on each call, so editing that array's slots does not change
				// the stored list.
				return GetFilterList().ToArray();
			}
			set
			{
				// Copies the given array into a new list so the caller's later changes to the
				// array are not seen; a null value throws ArgumentNullException.
				SetFilters(new List<Filters.SmartFilter>(value));
			}
		}

		internal List<SmartFilter> GetFilterList()
		{
			// Returns the live list itself, so internal callers that change it change the stored
			// filters directly.
			return _smartFilters;
		}

		private void SetFilters(List<SmartFilter> value)
		{
			_smartFilters = value;
		}

		internal Guid GetPlacedId()
		{
			return _resource.PlacedId;
		}
	}
}
