/*
 * Parses a vCard stream into contacts once, at construction. Contact indexes are grouped into
 * pages of 16 in HTML mode or 4 otherwise, and HTML for the requested pages is built from
 * templates taken from StringTable. RenderPage, RenderJpegPage and WritePdfPages load that HTML
 * through PdfViewHandler.LoadHtmlDocument and turn it into an image or a PDF. Because the grouping
 * depends on the mode, UpdateOptions regroups when options switch between HTML and non-HTML.
 * Dispose clears contacts and groups, after which building HTML throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Aspose.Email.PersonalInfo.VCard;
using DraneZo.Devices;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Handles .vcf files
/// </summary>
internal sealed class VCardViewer : IDisposable
{
	/// <summary>
	/// Format strings. MainTemplate gets the style sheet, the watermark and the joined cards.
	/// CardTemplate gets the style sheet, the watermark, then the name, organization, title, email,
	/// phone, photo and address.
	/// </summary>
	private static readonly string MainTemplate = StringTable.Lookup(678697776);
	private static readonly string CardTemplate = StringTable.Lookup(678697492);
	private static readonly string StyleSheet = StringTable.Lookup(678697298);
	private static readonly string WatermarkTemplate = StringTable.Lookup(678698653);
	private IList<VCardContact> contacts;
	/// <summary>
	/// Each PageSelection lists the indexes into contacts shown on one page; the list position plus
	/// 1 is the page number.
	/// </summary>
	private IList<PageSelection> pageGroups;
	private BaseViewOptions viewOptions;
	private ILogger viewLogger;

	public VCardViewer(Stream inputStream, ILogger logger, BaseViewOptions options)
	{
		// Logger and options are stored before loading because BuildPages reads the mode from the
		// options and can log on cancellation.
		SetLogger(logger);
		SetOptions(options);
		if (inputStream == null) throw new ArgumentNullException(StringTable.Lookup(678697787));
		LoadContacts(inputStream);
		BuildPages(CancellationToken.None);
	}

	private bool IsHtmlMode()
	{
		return GetOptions() is HtmlViewOptions;
	}

	private BaseViewOptions GetOptions()
	{
		return viewOptions;
	}

	private void SetOptions(BaseViewOptions options)
	{
		viewOptions = options;
	}

	protected ILogger GetLogger()
	{
		return viewLogger;
	}

	private void SetLogger(ILogger logger)
	{
		viewLogger = logger;
	}

	/// <summary>
	/// Only a switch between HTML and non-HTML changes the page size, so a change between two
	/// non-HTML options keeps the existing groups.
	/// </summary>
	public void UpdateOptions(BaseViewOptions options)
	{
		var isHtmlHandling = IsHtmlMode();
		SetOptions(options);
		if (IsHtmlMode() != isHtmlHandling) BuildPages(CancellationToken.None);
	}

	/// <summary>
	/// Each page's size is found by actually rendering that page and reading the image dimensions,
	/// so the cost grows with the page count. Cancellation is checked before each page.
	/// </summary>
	internal List<Page> GetPages(CancellationToken cancellationToken)
	{
		var pages = new List<Page>();
		CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, GetLogger());
		if (pageGroups == null) BuildPages(cancellationToken);
		var pageNumber = 1;
		foreach (var page in pageGroups)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, GetLogger());
			var size = GetPageSize(pageNumber);
			pages.Add(new Page(pageNumber, true, Convert.ToInt32(size.First()), Convert.ToInt32(size.Second())));
			++pageNumber;
		}

		return pages;
	}

	/// <summary>
	/// Example with 10 contacts in non-HTML mode: the groups are [0-3] and [4-7], totalEntries
	/// drops to 10 - 8 = 2, and the partial group [8, 9] is added at the end. With 8 contacts
	/// totalEntries reaches 0, so no empty trailing page is added. With no contacts there are no
	/// pages.
	/// </summary>
	private void BuildPages(CancellationToken cancellationToken)
	{
		int batchStart = 0, totalEntries, contactsPerPage, currentPage = 1;
		var page = new PageSelection();
		// The existing list is cleared rather than replaced when regrouping.
		if (pageGroups != null)
		{
			pageGroups.Clear();
		}
		else
		{
			pageGroups = new List<PageSelection>();
		}
		
		contactsPerPage = IsHtmlMode() ? 16 : 4;
		page = new PageSelection();
		totalEntries = contacts.Count;
		for (; batchStart < contacts.Count; batchStart++)
		{
			page.SetSelectedPage(currentPage);
			page.GetPages().Add(batchStart);
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, GetLogger());
			if (page.GetPages().Count == contactsPerPage)
			{
				pageGroups.Add(page);
				totalEntries -= contactsPerPage;
				page = new PageSelection();
			}
		}

		if (totalEntries > 0)
			pageGroups.Add(page);
	}

	/// <summary>
	/// Multi-contact streams are loaded as a list. Otherwise a single contact is loaded and added
	/// only if it is non-null, so contacts is always non-null after this call, possibly empty.
	/// </summary>
	private void LoadContacts(Stream inputStream)
	{
		contacts = new List<VCardContact>();
		var loadOptions = new VCardLoadOptions {PreferredEncoding = FormatSettings.Utf8Encoding};
		if (VCardContact.IsMultiContacts(inputStream))
		{
			contacts = VCardContact.LoadAsMultiple(inputStream, loadOptions);
			return;
		}

		var contact = VCardContact.Load(inputStream, loadOptions);
		if (contact != null) contacts.Add(contact);
	}

	public int GetPageGroupCount()
	{
		// HTML mode with ktb() shows every contact on one page, which matches WriteTextPage
		// passing an empty page list.
		if (IsHtmlMode() && GetOptions().ktb()) return 1;
		if (pageGroups == null) BuildPages(CancellationToken.None);
		return pageGroups.Count;
	}

	public void WriteTextPage(Stream destination, int pageNumber)
	{
		var pageNumbers = new[] {pageNumber};
		// An empty page list makes BuildHtml include all contacts.
		if (GetOptions().ktb()) pageNumbers = new int[0];
		var html = BuildHtml(pageNumbers);
		var htmlContents = FormatSettings.Utf8Encoding.GetBytes(html);
		destination.Write(htmlContents, 0, htmlContents.Length);
		// The destination is rewound after writing, so it must be seekable.
		destination.Position = 0;
	}

	public Pair<int> GetPageSize(int pageNumber)
	{
		using (var imageStream = new MemoryStream())
		{
			RenderPage(imageStream, DocumentFormat.Jpeg2(), pageNumber);
			imageStream.Position = 0;
			var size = ImageSizeReader.ReadSize(imageStream);
			return new Pair<int>(size.Width(), size.Height());
		}
	}

	/// <summary>
	/// Pages[1] is the first page of the loaded document, because Aspose.Pdf page collections start
	/// at 1, and only that page is rendered at its own size. When format equals Png2, the
	/// JpegDevice branch runs with high-quality interpolation off. Every other value, including the
	/// Jpeg2 used by GetPageSize, takes the PngDevice branch.
	/// </summary>
	public void RenderPage(Stream output, DocumentFormat format, int pageNumber)
	{
		var html = BuildHtml(new[] {pageNumber});
		using (var htmlStream = new MemoryStream())
		{
			StreamTextWriter.WriteUtf8(html, htmlStream);
			htmlStream.Position = 0;
			using (var document = PdfViewHandler.LoadHtmlDocument(htmlStream))
			{
				if (format == DocumentFormat.Png2())
				{
					var jpegDevice = new JpegDevice(
						Convert.ToInt32(document.Pages[1].PageInfo.Width),
						Convert.ToInt32(document.Pages[1].PageInfo.Height));
					jpegDevice.RenderingOptions.InterpolationHighQuality = false;
					jpegDevice.RenderingOptions.UseNewImagingEngine = true;
					jpegDevice.RenderingOptions.BarcodeOptimization = true;
					jpegDevice.Process(document.Pages[1], output);
					return;
				}

				var pngDevice = new PngDevice(
					Convert.ToInt32(document.Pages[1].PageInfo.Width),
					Convert.ToInt32(document.Pages[1].PageInfo.Height));
				pngDevice.RenderingOptions.InterpolationHighQuality = true;
				pngDevice.RenderingOptions.UseNewImagingEngine = true;
				pngDevice.RenderingOptions.BarcodeOptimization = true;
				pngDevice.Process(document.Pages[1], output);
			}
		}
	}

	/// <summary>
	/// Renders the first page at a resolution of 300 with the caller's quality.
	/// </summary>
	public void RenderJpegPage(Stream output, int quality, int pageNumber)
	{
		var html = BuildHtml(new[] {pageNumber});
		using (var htmlStream = new MemoryStream())
		{
			StreamTextWriter.WriteUtf8(html, htmlStream);
			htmlStream.Position = 0;
			using (var document = PdfViewHandler.LoadHtmlDocument(htmlStream))
			{
				var jpegDevice = new JpegDevice(
					Convert.ToInt32(document.Pages[1].PageInfo.Width),
					Convert.ToInt32(document.Pages[1].PageInfo.Height),
					new Resolution(300), quality);
				jpegDevice.RenderingOptions.InterpolationHighQuality = true;
				jpegDevice.RenderingOptions.UseNewImagingEngine = true;
				jpegDevice.RenderingOptions.BarcodeOptimization = true;
				jpegDevice.Process(document.Pages[1], output);
			}
		}
	}

	/// <summary>
	/// Saves every page of the document built from the given page numbers.
	/// </summary>
	public void WritePdfPages(Stream output, int[] pageNumbers)
	{
		var html = BuildHtml(pageNumbers);
		using (var htmlStream = new MemoryStream())
		{
			StreamTextWriter.WriteUtf8(html, htmlStream);
			htmlStream.Position = 0;
			using (var document = PdfViewHandler.LoadHtmlDocument(htmlStream))
			{
				document.Save(output);
			}
		}
	}

	/// <summary>
	/// Organization, title, email and phone are HTML-encoded here. Name and address are encoded
	/// inside their helpers, and the photo markup is inserted as built.
	/// </summary>
	private string BuildContactHtml(VCardContact contact)
	{
		if (contacts == null) throw new InvalidOperationException(StringTable.Lookup(678698539));
		var baseTag = GetWatermarkHtml();
		var name = GetFullName(contact);
		var organization = WebUtility.HtmlEncode(GetOrganization(contact));
		var position = WebUtility.HtmlEncode(GetTitle(contact));
		var email = WebUtility.HtmlEncode(GetEmail(contact));
		var phone = WebUtility.HtmlEncode(GetPhone(contact));
		var address = GetAddress(contact);
		var photo = GetPhotoHtml(contact);
		return string.Format(CardTemplate, StyleSheet, baseTag, name, organization, position, email, phone, photo, address);
	}

	/// <summary>
	/// Page numbers are 1-based: page 2 reads pageGroups[1]. A number outside the groups makes the
	/// list indexer throw. An empty array lists every contact in load order.
	/// </summary>
	private string BuildHtml(int[] pageNumbers)
	{
		if (contacts == null) throw new InvalidOperationException(StringTable.Lookup(678698539));
		var baseTag = GetWatermarkHtml();
		var contentBuilder = new StringBuilder();
		VCardContact contact;
		string htmlString;
		if (pageNumbers.Length == 0)
		{
			foreach (VCardContact card in contacts)
			{
				htmlString = BuildContactHtml(card);
				contentBuilder.Append(htmlString);
			}
		}
		else
		{
			foreach (int page in pageNumbers)
			{
				foreach (int entryOffset in pageGroups[page - 1].GetPages())
				{
					contact = contacts[entryOffset];
					htmlString = BuildContactHtml(contact);
					contentBuilder.Append(htmlString);
				}
			}
		}

		return string.Format(MainTemplate, StyleSheet, baseTag, contentBuilder.ToString());
	}

	private string GetWatermarkHtml()
	{
		// When ReadFlagOne() is true no watermark is added; otherwise the watermark template is
		// filled with ReadTextSetting().
		if (ResourceLoader.ReadFlagOne()) return string.Empty;
		return string.Format(WatermarkTemplate, ResourceLoader.ReadTextSetting());
	}

	/// <summary>
	/// Only embedded photos of type Png, Jpeg or Other produce markup. Other keeps the default
	/// format string.
	/// </summary>
	private string GetPhotoHtml(VCardContact contact)
	{
		if (contact.IdentificationInfo != null &&
		    contact.IdentificationInfo.Photo != null &&
		    contact.IdentificationInfo.Photo.ValueLocation == VCardValueLocation.Embedded &&
		    (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Png ||
		     contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Jpeg ||
		     contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Other))
		{
			var imageFormat = StringTable.Lookup(678604510);
			if (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Jpeg)
				imageFormat = StringTable.Lookup(678604301);
			else if (contact.IdentificationInfo.Photo.PhotoType == VCardPhotoType.Png)
				imageFormat = StringTable.Lookup(678604349);
			var size = string.Empty;
			using (var imageStream = new MemoryStream(contact.IdentificationInfo.Photo.Data))
			{
				var image = ImageSizeReader.ReadSize(imageStream);
				// The shorter side is expressed relative to the longer one as a value out of 100
				// and then truncated. A 400x200 image gives 200 / 4 = 50 for the width template. A
				// 200x400 or a 300x300 image uses the height template and gives 50 or 100.
				if (image.Width() > image.Height())
				{
					var width = image.Height() / (image.Width() / 100f);
					size = string.Format(StringTable.Lookup(678698616), (int)width);
				}
				else
				{
					var height = image.Width() / (image.Height() / 100f);
					size = string.Format(StringTable.Lookup(678698591), (int)height);
				}
			}

			return string.Format(StringTable.Lookup(678698430), imageFormat,
				ImageUtils.ToBase64(contact.IdentificationInfo.Photo.Data), size);
		}

		return string.Empty;
	}

	/// <summary>
	/// A Work address wins at once. Otherwise the first Domestic address wins. Failing both, the
	/// first address of any type is used. For [Postal, Domestic] the result is Domestic, and for
	/// [Home, Domestic, Work] it is Work.
	/// </summary>
	private string GetAddress(VCardContact contact)
	{
		VCardDeliveryAddress address = null;
		string result;
		var foundSpecificLocation = false;

		foreach (VCardDeliveryAddress deliveryAddress in contact.DeliveryAddresses)
		{
			if (deliveryAddress.AddressType == VCardDeliveryAddressType.Work)
			{
				address = deliveryAddress;
				break;
			}

			if (!foundSpecificLocation && deliveryAddress.AddressType == VCardDeliveryAddressType.Domestic)
			{
				address = deliveryAddress;
				foundSpecificLocation = true;
			}
			else if (address == null)
			{
				address = deliveryAddress;
			}
		}

		if (address == null) return string.Empty;
		result = string.Empty;
		// Each non-empty part is encoded and appended through the same format, and any trailing
		// ',' characters are trimmed at the end.
		if (!string.IsNullOrEmpty(address.Street)) result += string.Format(StringTable.Lookup(678698443), WebUtility.HtmlEncode(address.Street));
		if (!string.IsNullOrEmpty(address.Locality)) result += string.Format(StringTable.Lookup(678698443), WebUtility.HtmlEncode(address.Locality));
		if (!string.IsNullOrEmpty(address.Region)) result += string.Format(StringTable.Lookup(678698443), WebUtility.HtmlEncode(address.Region));
		if (!string.IsNullOrEmpty(address.CountryName)) result += string.Format(StringTable.Lookup(678698443), WebUtility.HtmlEncode(address.CountryName));
		if (!string.IsNullOrEmpty(address.PostalCode)) result += string.Format(StringTable.Lookup(678698443), WebUtility.HtmlEncode(address.PostalCode));
		return result.TrimEnd(',');
	}

	/// <summary>
	/// Same priority as the address: the first Work number, else the first Home number, else the
	/// first number. The value is returned unencoded.
	/// </summary>
	private string GetPhone(VCardContact contact)
	{
		var result = string.Empty;
		var foundSpecificLocation = false;
		foreach (VCardTelephoneNumber telephoneNumber in contact.TelephoneNumbers)
		{
			if (telephoneNumber.TelephoneType == VCardTelephoneType.Work)
			{
				result = telephoneNumber.TelephoneNumber;
				break;
			}

			if (!foundSpecificLocation && telephoneNumber.TelephoneType == VCardTelephoneType.Home)
			{
				result = telephoneNumber.TelephoneNumber;
				foundSpecificLocation = true;
			}
			else if (string.IsNullOrEmpty(result))
			{
				result = telephoneNumber.TelephoneNumber;
			}
		}

		return result;
	}

	/// <summary>
	/// The first Work address, else the first Internet address, else the first address.
	/// </summary>
	private string GetEmail(VCardContact contact)
	{
		var result = string.Empty;
		var foundSpecificLocation = false;
		foreach (VCardEmail email in contact.Emails)
		{
			if (email.EmailType == VCardEmailType.Work)
			{
				result = email.EmailAddress;
				break;
			}

			if (!foundSpecificLocation && email.EmailType == VCardEmailType.Internet)
			{
				result = email.EmailAddress;
				foundSpecificLocation = true;
			}
			else if (string.IsNullOrEmpty(result))
			{
				result = email.EmailAddress;
			}
		}

		return result;
	}

	private string GetOrganization(VCardContact contact)
	{
		if (contact.Organization == null) return string.Empty;
		return contact.Organization.Organization;
	}

	private string GetFullName(VCardContact contact)
	{
		if (contact.IdentificationInfo == null || contact.IdentificationInfo.FullName == null) return string.Empty;

		// Prefixes, given name and family name are encoded separately before being formatted.
		return string.Format(StringTable.Lookup(678578862), WebUtility.HtmlEncode(contact.IdentificationInfo.FullName.HonorificPrefixes),
			WebUtility.HtmlEncode(contact.IdentificationInfo.FullName.GivenName), WebUtility.HtmlEncode(contact.IdentificationInfo.FullName.FamilyName));
	}

	private string GetTitle(VCardContact contact)
	{
		if (contact.Organization == null) return string.Empty;
		return contact.Organization.Title;
	}

	#region Implementation of IDisposable

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Repeat calls do no harm to the collections, because they are set to null and pageGroups is
	/// cleared through a null-conditional call.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing) GetLogger().Trace(StringTable.Lookup(678698432));
		if (contacts != null && contacts.Count > 0)
		{
			contacts.Clear();
		}

		contacts = null;
		pageGroups?.Clear();
		pageGroups = null;
	}

	#endregion
}
