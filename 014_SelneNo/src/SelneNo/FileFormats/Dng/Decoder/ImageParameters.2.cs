using System.Diagnostics.CodeAnalysis;

namespace SelneNo.FileFormats.Dng.Decoder
{
	/// <summary>
	/// Provides image parameters.
	/// </summary>
	[Configuration(FormatKind.Sequential)]
	public class ImageParameters
	{
		/// <summary>
		/// The Adobe Digital Negative DNG version
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private uint _dngVersion;

		/// <summary>
		/// The description
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string _description;

		/// <summary>
		/// The camera name
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string _model;

		/// <summary>
		/// The camera  manufacturer
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string _cameraManufacturer;

		/// <summary>
		/// The X3F format flag
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private uint _isFoveon;

		/// <summary>
		/// The software
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string _software;

		/// <summary>
		/// The raw image counts
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private uint _rawCount;

		/// <summary>
		/// The filters
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private uint _filters;

		/// <summary>
		/// The layout
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string[] _cropImage;

		/// <summary>
		/// The XMP data section
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private string _xmpData;

		/// <summary>
		/// The auxiliary value
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private uint _auxiliaryValue;

		/// <summary>
		/// The colors count
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CS0649", Justification = "We use this fields in native code")]
		[Serialized]
		private int _colors;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageParameters"/> class.
		/// </summary>
		[DefaultConstructor]
		internal ImageParameters()
		{
		}

		/// <summary>
		/// Gets the Adobe Digital Negative DNG version.
		/// </summary>
		public uint DngVersion
		{
			// Returns the stored version number as a raw uint, with no unpacking into separate
			// version components.
			get { return _dngVersion; }
		}

		/// <summary>
		/// Setters are internal, so public callers see a read-only snapshot and only the decoder
		/// fills it in.
		/// </summary>
		internal void SetDngVersion(uint value)
		{
			_dngVersion = value;
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		internal void SetDescription(string value)
		{
			_description = value;
		}

		/// <summary>
		/// Gets the camera name.
		/// </summary>
		public string Model
		{
			get { return _model; }
		}

		internal void SetModel(string value)
		{
			_model = value;
		}

		/// <summary>
		/// Gets the camera manufacturer.
		/// </summary>
		public string CameraManufacturer
		{
			get { return _cameraManufacturer; }
		}

		internal void SetCameraManufacturer(string value)
		{
			_cameraManufacturer = value;
		}

		/// <summary>
		/// Gets a value indicating whether this is X3F format.
		/// </summary>
		public uint IsFoveon
		{
			// This is a uint, not a bool, so any non-zero value must be tested for rather than
			// exactly 1.
			get { return _isFoveon; }
		}

		internal void SetIsFoveon(uint value)
		{
			_isFoveon = value;
		}

		/// <summary>
		/// Gets the software.
		/// </summary>
		public string Software
		{
			get { return _software; }
		}

		internal void SetSoftware(string value)
		{
			_software = value;
		}

		/// <summary>
		/// Gets the raw count.
		/// </summary>
		public uint RawCount
		{
			// Stays 0 until SetRawCount is called, because the default constructor sets no fields.
			get { return _rawCount; }
		}

		internal void SetRawCount(uint value)
		{
			_rawCount = value;
		}

		/// <summary>
		/// Gets the filters.
		/// </summary>
		public uint Filters
		{
			// Returned as the raw packed uint, with no decoding into a per-pixel pattern.
			get { return _filters; }
		}

		internal void SetFilters(uint value)
		{
			_filters = value;
		}

		/// <summary>
		/// Gets the count of color channels into image data section.
		/// </summary>       
		public int ColorsCount
		{
			// An int, unlike the other counts, so a negative value is not ruled out by the type.
			get { return _colors; }
		}

		internal void SetColorsCount(int value)
		{
			_colors = value;
		}

		/// <summary>
		/// Gets the standard file header data.
		/// </summary>	
		public string XmpData
		{
			// Null until SetXmpData is called, since the constructor leaves every reference field
			// unset.
			get { return _xmpData; }
		}

		internal void SetXmpData(string value)
		{
			_xmpData = value;
		}

		/// <summary>
		/// Gets the layout of data section for fully scene crop.
		/// </summary>
		/// <value>
		/// The layout.
		/// </value>
		public string[] TranslationCfaDng
		{
			// Returns the stored array itself, not a copy, so a caller that changes its elements
			// also changes this object's state.
			get { return _cropImage; }
		}

		/// <summary>
		/// Keeps a reference to the caller's array, so later changes to that array show through
		/// TranslationCfaDng.
		/// </summary>
		internal void SetTranslationCfaDng(string[] value)
		{
			_cropImage = value;
		}

		/// <summary>
		/// Internal only, so the auxiliary value is never exposed through the public API.
		/// </summary>
		internal uint GetAuxiliaryValue()
		{
			return _auxiliaryValue;
		}

		internal void SetAuxiliaryValue(uint value)
		{
			_auxiliaryValue = value;
		}
	}
}
