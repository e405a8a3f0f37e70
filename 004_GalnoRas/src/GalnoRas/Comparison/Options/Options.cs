/*
 * Plain settings holders for saving, loading, previewing, filtering changes and styling. Each
 * class keeps its values in private fields behind get/set properties that do no checks, so any
 * value is accepted, null and negative numbers included. Only SaveOptions, FileAuthorMetadata,
 * StyleSettings and PreviewOptions set anything in a constructor; every other field keeps its
 * type's default until a caller assigns it. SaveOptions builds its own FileAuthorMetadata.
 * StyleSettings.OriginalSize uses the Size class declared here, not System.Drawing.Size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using GalnoRas.Comparison.Common.Delegates;
namespace GalnoRas.Comparison.Options
{

	/// <summary>
	/// Password and FolderPath start as null; only the metadata type and the author metadata get
	/// values in the constructor.
	/// </summary>
	[ComVisible(false)]
	public class SaveOptions
	{
		private MetadataType cloneMetadataType = default(MetadataType);

		private FileAuthorMetadata fileAuthorMetadata = default(FileAuthorMetadata);

		private string password = default(string);

		private string folderPath = default(string);

		public MetadataType CloneMetadataType
		{
			get
			{
				return cloneMetadataType;
			}
			set
			{
				cloneMetadataType = value;
			}
		}

		public FileAuthorMetadata FileAuthorMetadata
		{
			get
			{
				return fileAuthorMetadata;
			}
			set
			{
				fileAuthorMetadata = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public string FolderPath
		{
			get
			{
				return folderPath;
			}
			set
			{
				folderPath = value;
			}
		}

		public SaveOptions()
		{
			CloneMetadataType = MetadataType.Default;
			// Each SaveOptions gets its own FileAuthorMetadata, so editing one instance's metadata
			// never touches another's. Its timestamps are taken at this moment, not at save time.
			// FileAuthorMetadata stays non-null unless a caller sets it to null.
			FileAuthorMetadata = new FileAuthorMetadata();
		}
	}

	/// <summary>
	/// The three dates are read and written through internal method pairs rather than properties,
	/// so only code in this assembly can see or change them.
	/// </summary>
	[ComVisible(false)]
	public class FileAuthorMetadata
	{
		private string author = default(string);

		private string lastSaveBy = default(string);

		private string company = default(string);

		private DateTime creationTime = default(DateTime);

		private DateTime modificationTime = default(DateTime);

		private DateTime lastPrintTime = default(DateTime);

		public string Author
		{
			get
			{
				return author;
			}
			set
			{
				author = value;
			}
		}

		public string LastSaveBy
		{
			get
			{
				return lastSaveBy;
			}
			set
			{
				lastSaveBy = value;
			}
		}

		public string Company
		{
			get
			{
				return company;
			}
			set
			{
				company = value;
			}
		}

		/// <summary>
		/// The getter and setter share one name and differ only by parameter list, which C# allows
		/// as an overload.
		/// </summary>
		internal DateTime CreationTime()
		{
			return creationTime;
		}

		internal void CreationTime(DateTime value)
		{
			creationTime = value;
		}

		internal DateTime ModificationTime()
		{
			return modificationTime;
		}

		internal void ModificationTime(DateTime value)
		{
			modificationTime = value;
		}

		internal DateTime LastPrintTime()
		{
			return lastPrintTime;
		}

		internal void LastPrintTime(DateTime value)
		{
			lastPrintTime = value;
		}

		public FileAuthorMetadata()
		{
			Author = "GalnoRas";
			LastSaveBy = "GalnoRas";
			Company = "GalnoRas";
			// DateTime.Now is read twice, so creation and modification times are local times that
			// can differ by a small amount.
			CreationTime(DateTime.Now);
			ModificationTime(DateTime.Now);
			// default(DateTime) equals DateTime.MinValue, which the field already holds, so this
			// call leaves the value unchanged.
			LastPrintTime(default(DateTime));
		}
	}

	/// <summary>
	/// Inside this namespace this class takes precedence over the imported System.Drawing.Size, so
	/// a bare Size here means this type.
	/// </summary>
	[ComVisible(false)]
	public class Size
	{
		private int width = default(int);

		private int height = default(int);

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}
	}

	/// <summary>
	/// Filter starts at the ChangeType enum's zero value until a caller sets it.
	/// </summary>
	[ComVisible(false)]
	public class GetChangeOptions
	{
		private ChangeType filter = default(ChangeType);

		public ChangeType Filter
		{
			get
			{
				return filter;
			}
			set
			{
				filter = value;
			}
		}
	}

	/// <summary>
	/// FontDirectories starts as an empty list rather than null, but the setter accepts null or a
	/// shared list.
	/// </summary>
	[ComVisible(false)]
	public class LoadOptions
	{
		private string password = default(string);

		private bool loadText = default(bool);

		private List<string> fontDirectories = new List<string>();

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public List<string> FontDirectories
		{
			get
			{
				return fontDirectories;
			}
			set
			{
				fontDirectories = value;
			}
		}

		public bool LoadText
		{
			get
			{
				return loadText;
			}
			set
			{
				loadText = value;
			}
		}
	}

	/// <summary>
	/// There is no parameterless constructor, so a CreatePageStream delegate must always be
	/// supplied. With the one-argument constructor ReleasePageStream stays null. Width and Height
	/// start at 0, PageNumbers at null and PreviewFormat at the enum's zero value.
	/// </summary>
	[ComVisible(false)]
	public class PreviewOptions
	{
		private CreatePageStream createPageStream = default(CreatePageStream);

		private ReleasePageStream releasePageStream = default(ReleasePageStream);

		private int width = default(int);

		private int height = default(int);

		/// <summary>
		/// The array is stored by reference, so later changes the caller makes to it show through
		/// PageNumbers.
		/// </summary>
		private int[] pageNumbers = default(int[]);

		private PreviewFormats previewFormat = default(PreviewFormats);

		public CreatePageStream CreatePageStream
		{
			get
			{
				return createPageStream;
			}
			set
			{
				createPageStream = value;
			}
		}

		public ReleasePageStream ReleasePageStream
		{
			get
			{
				return releasePageStream;
			}
			set
			{
				releasePageStream = value;
			}
		}

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		public int[] PageNumbers
		{
			get
			{
				return pageNumbers;
			}
			set
			{
				pageNumbers = value;
			}
		}

		public PreviewFormats PreviewFormat
		{
			get
			{
				return previewFormat;
			}
			set
			{
				previewFormat = value;
			}
		}

		public PreviewOptions(CreatePageStream createPageStream)
		{
			CreatePageStream = createPageStream;
		}

		public PreviewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
		{
			CreatePageStream = createPageStream;
			ReleasePageStream = releasePageStream;
		}
	}

	/// <summary>
	/// It has the same shape as Size but is a separate type; StyleSettings.OriginalSize is typed as
	/// Size, not as this class.
	/// </summary>
	[ComVisible(false)]
	public class OriginalSize
	{
		private int width = default(int);

		private int height = default(int);

		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}
	}

	[ComVisible(false)]
	public class StyleSettings
	{
		/// <summary>
		/// default(Color) is Color.Empty, with all ARGB components zero.
		/// </summary>
		private Color fontColor = default(Color);

		private Color highlightColor = default(Color);

		private bool isBold = default(bool);

		private bool isUnderline = default(bool);

		private bool isItalic = default(bool);

		private bool isStrikethrough = default(bool);

		private string startStringSeparator = default(string);

		private string endStringSeparator = default(string);

		/// <summary>
		/// This resolves to the Size class in this namespace.
		/// </summary>
		private Size originalSize = default(Size);

		private char[] wordsSeparators = default(char[]);

		public Color FontColor
		{
			get
			{
				return fontColor;
			}
			set
			{
				fontColor = value;
			}
		}

		public Color HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				highlightColor = value;
			}
		}

		public bool IsBold
		{
			get
			{
				return isBold;
			}
			set
			{
				isBold = value;
			}
		}

		public bool IsUnderline
		{
			get
			{
				return isUnderline;
			}
			set
			{
				isUnderline = value;
			}
		}

		public bool IsItalic
		{
			get
			{
				return isItalic;
			}
			set
			{
				isItalic = value;
			}
		}

		public bool IsStrikethrough
		{
			get
			{
				return isStrikethrough;
			}
			set
			{
				isStrikethrough = value;
			}
		}

		public string StartStringSeparator
		{
			get
			{
				return startStringSeparator;
			}
			set
			{
				startStringSeparator = value;
			}
		}

		public string EndStringSeparator
		{
			get
			{
				return endStringSeparator;
			}
			set
			{
				endStringSeparator = value;
			}
		}

		public Size OriginalSize
		{
			get
			{
				return originalSize;
			}
			set
			{
				originalSize = value;
			}
		}

		public char[] WordsSeparators
		{
			get
			{
				return wordsSeparators;
			}
			set
			{
				wordsSeparators = value;
			}
		}

		/// <summary>
		/// The separators start as empty strings instead of null. All other fields keep defaults:
		/// colors Color.Empty, flags false, OriginalSize and WordsSeparators null.
		/// </summary>
		public StyleSettings()
		{
			StartStringSeparator = "";
			EndStringSeparator = "";
		}
	}
}
