/// <summary>
/// Builds a DWG image for a set of CAD documents, reusing one AC1032 image that the constructor
/// creates, so repeated calls on the same instance modify the same image. CreateDwgImage reads the
/// handle seed, resizes the named viewport, and merges header values from an EldeTix source. Only
/// after that does it attach the documents and add one layer per distinct file name.
/// </summary>
internal sealed class LayerSynchronizer
{
	private ZenviNor.FileFormats.Cad.DwgImage dwgImage;

	/// <summary>
	/// Holds 1 until ReadHandleSeed overwrites it with the image header's HANDSEED value.
	/// </summary>
	private long handleSeed = 1L;

	public LayerSynchronizer()
	{
		dwgImage = new ZenviNor.FileFormats.Cad.DwgImage(ZenviNor.FileFormats.Cad.CadConsts.CadAcadVersion.AC1032);
	}

	/// <summary>
	/// The order matters: the viewport and header are set up before the early return, so even an
	/// image returned without documents has those changes.
	/// </summary>
	public ZenviNor.FileFormats.Cad.DwgImage CreateDwgImage(ICadDocument[] documents, ZenviNor.Image image, ToleranceValue size, ZenviNor.ImageOptions.DwgOptions options)
	{
		ReadHandleSeed();
		UpdateActiveViewport(size);
		CopyFromImage(image);
		if (EldeTixHelpers.IsEldeTixType(image))
		{
			// For an EldeTix source image the document array is replaced by the result of
			// EldeTixHelpers.cbea before anything is attached.
			documents = EldeTixHelpers.cbea(documents);
		}
		// When ahtq reports false for the documents, the image is returned with no documents
		// assigned and no layers added.
		if (!EnumerableIterators.ahtq((System.Collections.Generic.IEnumerable<ICadDocument>)documents))
		{
			return dwgImage;
		}
		dwgImage.fnla = documents;
		// AddLayers always returns an empty list, so this AddRange adds nothing; the layers are
		// created inside AddLayers through dwgImage.AddLayer.
		dwgImage.fnma().AddRange(AddLayers(documents).ToArray());
		return dwgImage;
	}

	private void ReadHandleSeed()
	{
		ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter parameter = (ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter)(object)dwgImage.Header.HeaderProperties[ZenviNor.FileFormats.Cad.CadConsts.CadHeaderAttribute.HANDSEED][0];
		// The header stores the seed as hexadecimal text; for example "1F" becomes 31. Text that
		// is not valid hex makes Convert.ToInt64 throw.
		handleSeed = System.Convert.ToInt64(parameter.Value, 16);
	}

	private System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadTables.CadLayerTable> AddLayers(ICadDocument[] documents)
	{
		// Collects each distinct non-empty file name once, keeping first-seen order; duplicates
		// are compared ignoring case here.
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		foreach (ICadDocument obj in documents)
		{
			if (!string.IsNullOrEmpty(obj.GetFileName()) && !list.Exists(n => string.Equals(n, obj.GetFileName(), System.StringComparison.OrdinalIgnoreCase)))
			{
				list.Add(obj.GetFileName());
			}
		}
		System.Collections.Generic.List<string> existingNames = dwgImage.Layers.GetLayersNames();
		using (System.Collections.Generic.List<string>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				LayerSynchronizer.LayerNameMatcher matcher = new LayerSynchronizer.LayerNameMatcher();
				matcher.layerName = enumerator.Current;
				// A layer is added only when ahtq with the case-insensitive name predicate returns
				// false for the layer names that existed before the loop.
				if (!EnumerableIterators.ahtq((System.Collections.Generic.IEnumerable<string>)existingNames, new Converter2<string, bool>(matcher.MatchesLayerName)))
				{
					dwgImage.AddLayer(matcher.layerName);
				}
			}
		}
		return new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadTables.CadLayerTable>();
	}

	private void UpdateActiveViewport(ToleranceValue size)
	{
		System.Collections.IEnumerator enumerator = dwgImage.ViewPorts.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject cadVportTableObject = (ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject)enumerator.Current;
				// Only the viewport whose lowercased name equals the resource string is changed,
				// and the break stops after the first one.
				if (!string.IsNullOrEmpty(cadVportTableObject.Name) && cadVportTableObject.Name.ToLower() == ResourceStrings2.GetString(-923305336))
				{
					// Example: scale 800 and offset 600 give center (400, 300), view height 600
					// and aspect ratio 800/600 ≈ 1.333. An offset of 0 makes the double division
					// give infinity, or NaN when the scale is also 0.
					cadVportTableObject.CenterPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint((double)(size.GetScale() / 2f), (double)(size.GetOffset() / 2f));
					cadVportTableObject.ViewHeight = size.GetOffset();
					cadVportTableObject.ViewAspectRatio = (double)size.GetScale() / (double)size.GetOffset();
					break;
				}
			}
		}
		finally
		{
			// The enumerator is disposed only if it implements IDisposable, which matches what a
			// foreach loop would do.
			System.IDisposable disposable = enumerator as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	private void CopyFromImage(ZenviNor.Image image)
	{
		ZenviNor.FileFormats.Cad.EldeTix eldeTix = image as ZenviNor.FileFormats.Cad.EldeTix;
		if (eldeTix != null)
		{
			CopyFromEldeTix(eldeTix);
		}
	}

	private void CopyFromEldeTix(ZenviNor.FileFormats.Cad.EldeTix eldeTix)
	{
		MergeHeaderValues(eldeTix);
	}

	private void MergeHeaderValues(ZenviNor.FileFormats.Cad.EldeTix eldeTix)
	{
		if (eldeTix.Header == null)
		{
			return;
		}
		System.Collections.Generic.KeyValuePair<string, string> current = default(System.Collections.Generic.KeyValuePair<string, string>);
		foreach (System.Collections.Generic.KeyValuePair<string, string> item in (System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>>)eldeTix.Header.foxi())
		{
			current = item;
			string value;
			// Keys that already exist in the target header keep their values, so only keys missing
			// from the DWG header are copied from the source.
			if (dwgImage.Header.foxi().TryGetValue(current.Key, out value))
			{
				continue;
			}
			dwgImage.Header.foxi().Add(current.Key, current.Value);
		}
	}

	/// <summary>
	/// Carries one layer name into the predicate passed to ahtq and compares names ignoring case.
	/// </summary>
	private sealed class LayerNameMatcher
	{
		public string layerName;

		internal bool MatchesLayerName(string name)
		{
			return string.Equals(name, this.layerName, System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
