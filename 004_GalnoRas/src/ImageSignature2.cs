/*
 * Holds the state for signing or verifying a raster image: a list of per-frame result entries, a
 * lazily decoded preview image and a signature host. OnPrepare wires in an image loader and a
 * saver that exports the result. GetBaseSignatures gathers signatures from sign options and from
 * successful entry results, and ClearSignatures disposes the entries and the preview so the next
 * GetOrLoadImage decodes afresh.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed partial class ImageSignature2 : SignedDocumentProcessor, IDocumentProperties2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Image previewImage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ISignatureHost settings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<DocumentResultState> entries;

	internal ImageSignature2(SignatureSettings signatureSettings) : base(TypeCache<DiagnosticLogger>.GetOrCreate(), TypeCache<MetadataSignatureHandler2>.GetOrCreate(), TypeCache<SignatureResultFactory>.GetOrCreate(), signatureSettings)
	{
		// Entries start as an empty list so AddShape and GetBaseSignatures can use it right away.
		SetEntries(new List<DocumentResultState>());
	}

	internal Image GetPreviewImage()
	{
		return previewImage;
	}

	internal void SetPreviewImage(Image image)
	{
		previewImage = image;
	}

	public ISignatureHost GetSettings3()
	{
		return settings;
	}

	public void SetSettings(ISignatureHost value)
	{
		settings = value;
	}

	public List<DocumentResultState> GetEntries()
	{
		return entries;
	}

	private void SetEntries(List<DocumentResultState> list)
	{
		entries = list;
	}

	internal override void OnPrepare()
	{
		SetContentHandler(TypeCache<ImageLoader11>.GetOrCreate());
		SetObserver(TypeCache<SignatureDocumentSaver>.GetOrCreate());
	}

	internal override void NotifyObserver()
	{
		// Export runs only once a document is loaded.
		if (GetDocument() != null)
		{
			GetObserver().ExportToImage(this);
		}
	}

	internal override int GetTrialPageLimit()
	{
		return ProbeConfig.Instance.GetMaxImageCount();
	}

	internal override string GetTrialPageLimitKey()
	{
		return "GALNORAS.SIGNATURE.TRIALRULE.MAXIMGLRCOUNT";
	}

	internal DocumentResultState AddShape(IImageFrame frame)
	{
		DocumentResultState entry = new DocumentResultState(frame);
		GetEntries().Add(entry);
		return entry;
	}

	internal override List<BaseSignature> GetBaseSignatures(bool includeSignOptions)
	{
		List<BaseSignature> signatures = new List<BaseSignature>();
		// Signatures from sign options come first in the result, followed by those from entries.
		if (includeSignOptions)
		{
			foreach (SignOptions item in GetSignOptions().GetOptions().Where(IsSignOptionsIncluded))
			{
				List<BaseSignature> list = item.GetSignatures();
				if (list != null && list.Count > 0)
				{
					signatures.AddRange(list);
				}
			}
		}
		foreach (DocumentResultState entry in GetEntries().Where(candidate => IsEntryIncluded(candidate, includeSignOptions)))
		{
			if (entry.GetResult().Succeeded != null)
			{
				// Each succeeded result goes to CollectSignature together with its entry and the
				// shared result list.
				entry.GetResult().Succeeded.ForEach(signature => CollectSignature(entry, signature, signatures));
			}
		}
		return signatures;
	}

	internal override void ClearSignatures()
	{
		// Base state is cleared first; then each entry is disposed before the list is emptied, so
		// no entry leaves the list undisposed.
		base.ClearSignatures();
		if (GetEntries() != null)
		{
			if (GetEntries().Count > 0)
			{
				foreach (DocumentResultState item in GetEntries())
				{
					item.Dispose13();
				}
				GetEntries().Clear();
			}
		}
		if (GetPreviewImage() != null)
		{
			GetPreviewImage().Dispose();
			// Nulling the field after Dispose makes GetOrLoadImage decode the input again instead
			// of returning a disposed image.
			SetPreviewImage(null);
		}
	}

	public Image GetOrLoadImage()
	{
		if (GetPreviewImage() == null)
		{
			Stream stream = GetProcessInput().GetStream();
			SetPreviewImage(Image.FromStream(stream));
		}
		return GetPreviewImage();
	}
}
