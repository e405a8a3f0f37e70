/// <summary>
/// Adapts a text layer's type-tool resource for reading and editing. The constructor keeps the
/// TypeToolInfo6Resource and parses its raw engine-data bytes into resourceData and engineData,
/// both built over one dictionary. ApplyTextUpdate moves the layer, rewrites the text descriptor,
/// the Txt2 resource when present and the layer's text portions. CommitChanges checks the license
/// and runs a TextGlyphBuilder. The Resolve methods look a key up across a fixed series of sources
/// and return the first non-null hit.
/// </summary>
internal sealed class TextLayerAdapter : TextLayerBase
{
	private static readonly System.Text.Encoding alternateEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109618050));

	/// <summary>
	/// Looked up once by a string-table name. EncodeText converts text with it, and ApplyTextUpdate
	/// uses it to turn the escaped bytes back into a string.
	/// </summary>
	private static readonly System.Text.Encoding textEncoding = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646147));

	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource typeToolInfo;

	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Txt2Resource txt2Resource;

	private DocumentSettings resourceData;

	private PsdTextData engineData;

	private bool fontChanged;

	public override Aspose.PSD.Font Font { get; }

	public override Aspose.PSD.Color TextColor { get; }

	/// <summary>
	/// Returns the value of the first StringStructure among the resource's items. It returns an
	/// empty string when there is no such item or no resource, and text stored by SetInnerText
	/// comes back with its trailing '\0'.
	/// </summary>
	public override string InnerText
	{
		get
		{
			string result = string.Empty;
			if (typeToolInfo != null)
			{
				foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure item in typeToolInfo.Items)
				{
					if (item is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)
					{
						result = ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)item).Value;
						break;
					}
				}
			}
			return result;
		}
	}

	public TextLayerAdapter(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, PsdLayerDocument psImage, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource typeToolInfo6)
		: base(layer, psImage)
	{
		typeToolInfo = typeToolInfo6;
		InitializeEngineData();
	}

	/// <summary>
	/// The owner's resources are searched only while the cache is null, so a layer without a Txt2
	/// resource is searched again on every call.
	/// </summary>
	private Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Txt2Resource GetTxt2Resource()
	{
		if (txt2Resource == null)
		{
			FindTxt2Resource();
		}
		return txt2Resource;
	}

	/// <summary>
	/// Overwrites only the first StringStructure and appends a '\0' terminator; it does nothing
	/// when there is no type-tool resource or no such item.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetInnerText(string value)
	{
		if (typeToolInfo != null)
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure[] items = typeToolInfo.Items;
			foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure item in items)
			{
				if (item is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)
				{
					((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.StringStructure)item).Value = value + '\0';
					break;
				}
			}
		}
	}

	internal double[] TransformMatrix()
	{
		if (typeToolInfo != null)
		{
			return typeToolInfo.TransformMatrix;
		}
		return null;
	}

	internal void SetTransformMatrix(double[] value)
	{
		if (typeToolInfo != null)
		{
			typeToolInfo.TransformMatrix = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override Aspose.PSD.StringFormat GetStringFormat()
	{
		Aspose.PSD.StringFormat stringFormat = new Aspose.PSD.StringFormat();
		stringFormat.LineAlignment = Aspose.PSD.StringAlignment.Near;
		TextDescriptor descriptor = TextDescriptor();
		// Justification comes from the first paragraph entry. A value of 2 gives Center, 1 gives
		// Far, and any other value or null keeps Near.
		NullableIntSetting justificationSetting = descriptor.ttp().atym().aqve()[0].vnk().ltn();
		System.Nullable<int> paragraphJustification = justificationSetting.GetValue();
		if (paragraphJustification == 2)
		{
			stringFormat.LineAlignment = Aspose.PSD.StringAlignment.Center;
		}
		else if (paragraphJustification == 1)
		{
			stringFormat.LineAlignment = Aspose.PSD.StringAlignment.Far;
		}
		return stringFormat;
	}

	internal DocumentSettings ResourceData()
	{
		return resourceData;
	}

	internal PsdTextData EngineData()
	{
		return engineData;
	}

	public bool FontChanged()
	{
		return fontChanged;
	}

	/// <summary>
	/// Unlike the matrix accessors, Bounds and SetBounds use typeToolInfo without a null check, so
	/// they need a type-tool resource.
	/// </summary>
	public Aspose.PSD.RectangleF Bounds()
	{
		return typeToolInfo.angl();
	}

	public void SetBounds(Aspose.PSD.RectangleF value)
	{
		typeToolInfo.angl(value);
	}

	internal Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource TypeToolInfo()
	{
		return typeToolInfo;
	}

	public override void UpdateText(string value, Aspose.PSD.Point p, float fontSize, Aspose.PSD.Color color)
	{
		// Makes no change itself. It passes this adapter and the four arguments, in that order, to
		// the host instance's rjh, together with a name from the string table.
		EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109494236), new object[5] { this, value, p, fontSize, color });
	}

	private void ApplyTextUpdate(string value, Aspose.PSD.Point p, float fontSize, Aspose.PSD.Color color)
	{
		// The point (-1, -1) means keep the position, as does a point equal to the current Left
		// and Top. colorChanged is captured before any edit is made.
		bool samePosition = (p.X == -1 && p.Y == -1) || (p.Y == GetLayer().Top && p.X == GetLayer().Left);
		bool colorChanged = TextColor != color;
		if (!samePosition)
		{
			// Moving keeps the size because height and width are read before Top changes. For
			// example, Top 10 and Height 50 moved to Y 100 give Bottom 150. Transform elements 4
			// and 5 then receive the new Left and Top.
			int height = GetLayer().Height;
			int width = GetLayer().Width;
			GetLayer().Top = p.Y;
			GetLayer().Left = p.X;
			GetLayer().Bottom = GetLayer().Top + height;
			GetLayer().Right = GetLayer().Left + width;
			if (typeToolInfo != null)
			{
				typeToolInfo.TransformMatrix[4] = System.Convert.ToDouble(GetLayer().Left);
				typeToolInfo.TransformMatrix[5] = System.Convert.ToDouble(GetLayer().Top);
			}
		}
		// The layer name is the new text with every occurrence of one string-table string removed.
		// The same string is appended to the descriptor text below and is used to cut portions.
		string layerName = value.Replace(StringTable.DecodeString(2109502555), string.Empty);
		SetLayerName(layerName);
		TextDescriptor descriptor = TextDescriptor();
		// EncodeText inserts escape bytes, and decoding them with the same encoding gives the
		// string that is stored through ajqf with the cut string appended.
		byte[] encoded = EncodeText(value, Bold: false);
		string encodedText = textEncoding.GetString(encoded, 0, encoded.Length);
		descriptor.ttp().afst().ajqf(encodedText + StringTable.DecodeString(2109502555));
		descriptor.armv().atgv()[0].arqa().atit()
			.pib(color);
		descriptor.armv().atgv()[0].arqa().adkr(new System.Nullable<double>((double)fontSize));
		descriptor.ttp().atyl().agye().aljd()
			.lew()
			.adkr(new System.Nullable<double>((double)fontSize));
		descriptor.ttp().atyl().aueg()[0].aljd()
			.lew()
			.adkr(new System.Nullable<double>((double)fontSize));
		this.SetTextDescriptor(descriptor);
		// Font.Size is compared before the portions are touched. The loop below resizes portions
		// only when fontChanged is true and recolours them only when colorChanged is true.
		fontChanged = System.Math.Abs(Font.Size - fontSize) > 0.1;
		if (this.GetTxt2Resource() != null)
		{
			this.UpdateTxt2Text(value, fontSize, color);
		}
		Aspose.PSD.FileFormats.Psd.Layers.TextLayer textLayer = (Aspose.PSD.FileFormats.Psd.Layers.TextLayer)GetLayer();
		string remaining = value;
		// Two string-table strings are replaced by the cut string, and '\n' is replaced by '\r',
		// before the text is spread over the portions.
		remaining = remaining.Replace(StringTable.DecodeString(2109594052), StringTable.DecodeString(2109502555)).Replace(StringTable.DecodeString(2109637166), StringTable.DecodeString(2109502555)).Replace('\n', '\r');
		Aspose.PSD.FileFormats.Psd.Layers.Text.ITextPortion[] items = textLayer.TextData.Items;
		// Each existing portion takes as many characters as it held before, or one if it was
		// empty, ending just after the first cut string unless the piece already ends there. With
		// no cut string present, old portions "Hello" and "World" with new text "Hi there friend"
		// become "Hi th" and "ere f", leaving "riend".
		for (int i = 0; i < items.Length; i++)
		{
			Aspose.PSD.FileFormats.Psd.Layers.Text.ITextPortion portion = items[i];
			if (colorChanged)
			{
				portion.Style.FillColor = color;
			}
			if (fontChanged)
			{
				portion.Style.FontSize = fontSize;
			}
			if (remaining.Length > 0)
			{
				int length;
				if (portion.Text.Length == 0)
				{
					length = 1;
				}
				else if (portion.Text.Length < remaining.Length)
				{
					length = portion.Text.Length;
				}
				else
				{
					length = remaining.Length;
				}
				string part = remaining.Substring(0, length);
				if (part.Contains(StringTable.DecodeString(2109502555)) && !part.EndsWith(StringTable.DecodeString(2109502555)))
				{
					length = part.IndexOf(StringTable.DecodeString(2109502555), System.StringComparison.Ordinal) + 1;
					part = remaining.Substring(0, length);
				}
				portion.Text = part;
				remaining = remaining.Substring(length, remaining.Length - length);
			}
			else
			{
				// Once the text runs out, RemovePortion(i) is called items.Length - i times and
				// the loop ends.
				int removeCount = items.Length - i;
				for (int j = 0; j < removeCount; j++)
				{
					textLayer.TextData.RemovePortion(i);
				}
				break;
			}
			// On the last portion, leftover text is split into new portions by
			// PortionSplitter.alps when the leftover contains the cut string or the portion ends
			// with it. Otherwise the leftover is appended, so "ere f" becomes "ere friend".
			if (i == items.Length - 1 && remaining.Length > 0)
			{
				if (remaining.Contains(StringTable.DecodeString(2109502555)) || portion.Text.EndsWith(StringTable.DecodeString(2109502555)))
				{
					// New portions get the requested colour and size, plus three style values
					// copied from the last portion.
					System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Text.ITextPortion> list = PortionSplitter.alps(remaining, portion);
					foreach (Aspose.PSD.FileFormats.Psd.Layers.Text.ITextPortion item in list)
					{
						item.Style.FillColor = color;
						item.Style.FontSize = fontSize;
						((ITextStyleEditor)item.Style).SetKerning(portion.Style.FontIndex);
						((ITextStyleEditor)item.Style).FontName = portion.Style.FontName;
						((ITextStyleEditor)item.Style).SetLeading(portion.Style.LanguageIndex);
						textLayer.TextData.AddPortion(item);
					}
				}
				else
				{
					portion.Text += remaining;
				}
				remaining = string.Empty;
			}
		}
		SetInnerText(value);
		textLayer.TextData.UpdateLayerData();
	}

	internal void CommitChanges()
	{
		// All the work runs inside the adox() scope. LicenseException is thrown only when the
		// state is not Developer, atki() is false, and the state is not Licensed together with
		// AccessProcessTakeOver settings. Otherwise a TextGlyphBuilder runs aplj and then
		// jli(false) is called on the layer.
		using (ExportScopeFactory.adox())
		{
			Aspose.PSD.FileFormats.Psd.Layers.TextLayer layer = (Aspose.PSD.FileFormats.Psd.Layers.TextLayer)GetLayer();
			try
			{
				LicenseState state = LicenseChecker.aqbe(layer.Container);
				if (state != LicenseState.Licensed || AssemblyResourceLoader.GetSettings() != LicenseLevel.AccessProcessTakeOver)
				{
					if (state != LicenseState.Developer && !ExportScopeFactory.atki())
					{
						throw new System.ComponentModel.LicenseException(typeof(TextLayerEditor), this, StringTable.DecodeString(2109646045));
					}
				}
				TextGlyphBuilder builder = new TextGlyphBuilder(layer);
				builder.aplj();
				layer.jli(false);
			}
			catch (System.Exception)
			{
				throw;
			}
		}
	}

	/// <summary>
	/// Does nothing without raw data. Otherwise the serialized bytes replace the raw data and are
	/// parsed again, so resourceData and engineData are rebuilt from exactly those bytes.
	/// </summary>
	internal void SetResourceData(DocumentSettings descriptor)
	{
		if (this.TryGetRawData(out var rawDataStructure))
		{
			byte[] array = descriptor.SerializeDocument();
			rawDataStructure.Data = array;
			this.ParseEngineData(array);
		}
	}

	private void UpdateTxt2Text(string value, double fontSize, Aspose.PSD.Color color)
	{
		this.GetTxt2Resource().anfm(typeToolInfo.avjx(), value, fontSize, color);
	}

	/// <summary>
	/// Walks the bytes in pairs, so an odd final byte is dropped. It inserts 92 (ASCII backslash)
	/// before the second byte for the pairs (0, 40) and (6, 40), for (0, 47) unless Bold is set,
	/// and whenever the second byte is 92 or 41. A first byte of 92 is doubled. For example, (0,
	/// 41) becomes 0, 92, 41, and (92, 0) becomes 92, 92, 0.
	/// </summary>
	internal static byte[] EncodeText(string text, bool Bold)
	{
		byte[] bytes = textEncoding.GetBytes(text);
		System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
		int num = bytes.Length;
		for (int i = 0; i < num - 1; i += 2)
		{
			list.Add(bytes[i]);
			if (bytes[i] == 0 && bytes[i + 1] == 40)
			{
				list.Add(92);
			}
			if (bytes[i] == 6 && bytes[i + 1] == 40)
			{
				list.Add(92);
			}
			if (bytes[i] == 0 && bytes[i + 1] == 47 && !Bold)
			{
				list.Add(92);
			}
			EscapeSpecialBytes(bytes[i], bytes[i + 1], list);
			list.Add(bytes[i + 1]);
		}
		return list.ToArray();
	}

	private static void EscapeSpecialBytes(byte curByte, byte nextByte, System.Collections.Generic.List<byte> textBytes)
	{
		if (curByte == 92)
		{
			byte item = textBytes[textBytes.Count - 1];
			textBytes.RemoveAt(textBytes.Count - 1);
			textBytes.Add(92);
			textBytes.Add(item);
		}
		if (nextByte == 92 || nextByte == 41)
		{
			textBytes.Add(92);
		}
	}

	/// <summary>
	/// Caches the first Txt2Resource among the owner's resources and leaves the cache null when the
	/// owner, its resources or a match is missing.
	/// </summary>
	private void FindTxt2Resource()
	{
		if (GetOwner() != null && GetOwner().GetResources() != null && GetOwner().GetResources().Length > 0)
		{
			Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] array = GetOwner().GetResources();
			foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in array)
			{
				if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Txt2Resource)
				{
					txt2Resource = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Txt2Resource)resource;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Five values in a CMYK image are read as alpha, C, M, Y and K, each scaled by 255, and
	/// combined as (255 - v) * (255 - K) / 255. For example, [1, 0, 0.5, 1, 0.2] gives alpha 255
	/// and RGB 204, 102, 0. Four values in any mode are read as ARGB. Any other count, or five
	/// values outside CMYK mode, throws PsdImageException.
	/// </summary>
	private Aspose.PSD.Color ToColor(System.Collections.Generic.List<double> ColorValList)
	{
		Aspose.PSD.FileFormats.Psd.PsdImage obj = GetLayer().Container as Aspose.PSD.FileFormats.Psd.PsdImage;
		Aspose.PSD.FileFormats.Psd.ColorModes colorMode = obj.ColorMode;
		if (ColorValList.Count == 5 && colorMode == Aspose.PSD.FileFormats.Psd.ColorModes.Cmyk)
		{
			double num = System.Math.Round(ColorValList[0] * 255.0);
			double num2 = ColorValList[1] * 255.0;
			double num3 = ColorValList[2] * 255.0;
			double num4 = ColorValList[3] * 255.0;
			double num5 = ColorValList[4] * 255.0;
			double num6 = System.Math.Round((255.0 - num2) * (255.0 - num5) / 255.0);
			double num7 = System.Math.Round((255.0 - num3) * (255.0 - num5) / 255.0);
			double num8 = System.Math.Round((255.0 - num4) * (255.0 - num5) / 255.0);
			return Aspose.PSD.Color.FromArgb((int)num, (int)num6, (int)num7, (int)num8);
		}
		if (ColorValList.Count == 4)
		{
			double num9 = System.Math.Round(ColorValList[0] * 255.0);
			double num10 = System.Math.Round(ColorValList[1] * 255.0);
			double num11 = System.Math.Round(ColorValList[2] * 255.0);
			double num12 = System.Math.Round(ColorValList[3] * 255.0);
			return Aspose.PSD.Color.FromArgb((int)num9, (int)num10, (int)num11, (int)num12);
		}
		throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109637207));
	}

	private byte[] GetRawBytes()
	{
		if (this.TryGetRawData(out var rawDataStructure))
		{
			return rawDataStructure.Data;
		}
		return null;
	}

	/// <summary>
	/// The raw bytes are parsed first because parsing creates the resourceData object that
	/// OnResourceDataChanged is then registered on through aewg.
	/// </summary>
	private void InitializeEngineData()
	{
		byte[] array = GetRawBytes();
		this.ParseEngineData(array);
		resourceData.aewg(new System.EventHandler(OnResourceDataChanged));
	}

	/// <summary>
	/// Both wrappers share the dictionary read from the bytes, and a top-level value of any other
	/// type fails the cast. The ToColor result is discarded, so that call only throws
	/// PsdImageException when the apog() colour list has an unsupported count.
	/// </summary>
	private void ParseEngineData(byte[] array)
	{
		ByteStreamReader streamReader = new ByteStreamReader(array);
		PathAccessor accessor = new PathAccessor(streamReader);
		System.Collections.Generic.Dictionary<string, object> collection = (System.Collections.Generic.Dictionary<string, object>)accessor.ReadValue();
		resourceData = new DocumentSettings(collection);
		engineData = new PsdTextData(collection);
		ToColor(resourceData.GetMargins().apog());
	}

	internal TextDescriptor TextDescriptor()
	{
		if (typeToolInfo == null)
		{
			return null;
		}
		return typeToolInfo.avjz();
	}

	internal void SetTextDescriptor(TextDescriptor textValue)
	{
		if (typeToolInfo != null)
		{
			typeToolInfo.angl(textValue);
		}
	}

	private void OnResourceDataChanged(object obj, System.EventArgs args)
	{
	}

	private bool TryGetRawData(out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.RawDataStructure rawData)
	{
		if (typeToolInfo != null)
		{
			rawData = typeToolInfo.avjy();
			if (rawData != null)
			{
				return true;
			}
		}
		rawData = null;
		return false;
	}

	/// <summary>
	/// These are plain casts. A null result with a value-type TResult throws
	/// NullReferenceException, and a result of the wrong type throws InvalidCastException.
	/// </summary>
	internal TResult ResolveValueAs<TResult>(string keyName, int lineIndex, int cpStart, int keyValuesMask, PluginRegistry text)
	{
		return (TResult)this.ResolveValue(keyName, lineIndex, cpStart, keyValuesMask, text);
	}

	/// <summary>
	/// Tries four sources for keyName in turn and returns the first non-null adhh result, or null
	/// if none has one. Only the first source is guarded: it is skipped when its arar() entry is
	/// missing or cpStart lies beyond its hpo() list. The later lookups index with lineIndex,
	/// keyValuesMask, ResolveCount() and 0 without range checks.
	/// </summary>
	internal object ResolveValue(string keyName, int lineIndex, int cpStart, int keyValuesMask, PluginRegistry text)
	{
		System.Collections.Generic.List<ConfigurationBindings> list = text.GetSecondTarget().arph();
		BindingTarget target = null;
		if (list[lineIndex].GetPrimaryOptions().arar() != null && cpStart < list[lineIndex].GetPrimaryOptions().arar().hpo().Count && list[lineIndex].GetPrimaryOptions().arar().hpo()[cpStart].GetValue().alnz() != null)
		{
			target = list[lineIndex].GetPrimaryOptions().arar().hpo()[cpStart].GetValue().alnz().apfs();
		}
		object result = ((target != null) ? target.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		target = ((list[lineIndex].GetPrimaryOptions().araq().hpo()[keyValuesMask].GetValue().Settings() != null) ? list[lineIndex].GetPrimaryOptions().araq().hpo()[keyValuesMask].GetValue().Settings().aufs().Extent() : null);
		result = ((target != null) ? target.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		int count = list[lineIndex].GetPrimaryOptions().araq().hpo()[keyValuesMask].GetValue().ResolveCount();
		target = text.GetFirstTarget().atdl().qsi()[count].agha().ausn().Extent();
		result = ((target != null) ? target.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		target = text.GetFirstTarget().atdk().qsi()[0].agha().apbd();
		result = ((target != null) ? target.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		return null;
	}

	internal TResult ResolveDescriptorValueAs<TResult>(string keyName, int lineIndex, TextDescriptor textValue)
	{
		return (TResult)this.ResolveDescriptorValue(keyName, lineIndex, textValue);
	}

	/// <summary>
	/// Looks in the given line's lew() container first and then in the first armv() entry's arqa();
	/// a null container is skipped rather than treated as an error.
	/// </summary>
	internal object ResolveDescriptorValue(string keyName, int lineIndex, TextDescriptor textValue)
	{
		ValueContainer obj = textValue.ttp().atyl().aueg()[lineIndex].aljd()
			.lew();
		object result = ((obj != null) ? obj.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		obj = textValue.armv().atgv()[0].arqa();
		result = ((obj != null) ? obj.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		return null;
	}

	internal TResult ResolveStyleValueAs<TResult>(string keyName, int lineIndex)
	{
		return (TResult)this.ResolveStyleValue(keyName, lineIndex);
	}

	/// <summary>
	/// Returns null when there is no Txt2 resource. The entry is chosen by typeToolInfo.avjx(), and
	/// a lineIndex past the end of its hpo() list or a null Settings() gives null rather than an
	/// exception.
	/// </summary>
	internal object ResolveStyleValue(string keyName, int lineIndex)
	{
		if (this.GetTxt2Resource() == null)
		{
			return null;
		}
		PluginRegistry registry = this.GetTxt2Resource().avjt();
		int num = typeToolInfo.avjx();
		System.Collections.Generic.List<ConfigurationBindings> list = registry.GetSecondTarget().arph();
		System.Collections.Generic.List<ValueBinding<SettingsBinding>> list2 = list[num].GetPrimaryOptions().araq().hpo();
		SettingsRecord record = ((lineIndex < list2.Count && list2[lineIndex].GetValue().Settings() != null) ? list2[lineIndex].GetValue().Settings().aufs() : null);
		object result = ((record != null) ? record.adhh(keyName) : null);
		if (result != null)
		{
			return result;
		}
		return null;
	}
}
