/*
 * Save settings for PDF output. Every constructor calls ResetDefaults, which sets Password to an
 * empty string and FileFormat to Default and clears both permission settings; two constructors
 * then set FileFormat. ConvertToAsposeFormat maps six PdfSaveFileFormat values to
 * DraneZo.SaveFormat members and returns the caller's fallback for any other value, Default
 * included. GetFormatName gives the lowercased enum name.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class PdfSaveOptions : SaveOptions
	{
		private PdfSaveFileFormat fileFormat;

		private string permissionsPassword;

		private Permissions? permissions;

		public PdfSaveFileFormat FileFormat
		{
			get
			{
				return fileFormat;
			}
			set
			{
				fileFormat = value;
			}
		}

		public string PermissionsPassword
		{
			get
			{
				return permissionsPassword;
			}
			set
			{
				permissionsPassword = value;
			}
		}

		public Permissions? Permissions
		{
			get
			{
				return permissions;
			}
			set
			{
				permissions = value;
			}
		}

		public PdfSaveOptions()
		{
			ResetDefaults();
		}

		public PdfSaveOptions(PdfSaveFileFormat fileFormat)
		{
			ResetDefaults();
			FileFormat = fileFormat;
			PermissionsPassword = null;
			Permissions = null;
		}

		/// <summary>
		/// The base constructor receives the overwrite flag before ResetDefaults runs, so the reset
		/// does not touch that flag.
		/// </summary>
		public PdfSaveOptions(bool overwriteExistingFile)
			: base(overwriteExistingFile)
		{
			ResetDefaults();
		}

		public PdfSaveOptions(PdfSaveFileFormat fileFormat, bool overwriteExistingFile)
			: base(overwriteExistingFile)
		{
			ResetDefaults();
			FileFormat = fileFormat;
		}

		internal void ResetDefaults()
		{
			// Password becomes an empty string rather than null, while the permissions password
			// and the permissions become null.
			Password = string.Empty;
			FileFormat = PdfSaveFileFormat.Default;
			PermissionsPassword = null;
			Permissions = null;
		}

		internal DraneZo.SaveFormat ConvertToAsposeFormat(DraneZo.SaveFormat defaultFormat)
		{
			switch (FileFormat)
			{
			case PdfSaveFileFormat.Pdf:
				return DraneZo.SaveFormat.Pdf;
			case PdfSaveFileFormat.Doc:
				return DraneZo.SaveFormat.Doc;
			case PdfSaveFileFormat.Xps:
				return DraneZo.SaveFormat.Xps;
			case PdfSaveFileFormat.Epub:
				return DraneZo.SaveFormat.Epub;
			case PdfSaveFileFormat.DocX:
				return DraneZo.SaveFormat.DocX;
			case PdfSaveFileFormat.Pptx:
				return DraneZo.SaveFormat.Pptx;
			// Example: with FileFormat Default and a fallback of SaveFormat.Pdf, the result is
			// SaveFormat.Pdf.
			default:
				return defaultFormat;
			}
		}

		internal static string GetFormatName(DraneZo.SaveFormat format)
		{
			// Example: SaveFormat.DocX gives "docx"; ToLower here follows the current culture.
			return format.ToString().ToLower();
		}
	}
}
