/*
 * Keeps a text layer's text, color, size and alignment in the engine-data items of its text
 * resource, decoding their bytes with EngineDataEncoding and parsing them into engineData and
 * engineDataModel. Getters search the decoded text for marker strings. UpdateText checks the
 * license state, moves the layer, rewrites the text and color inside the engine text, writes the
 * font size into engineData and the text data resource, saves the text back to the items, and then
 * spreads the new string over the layer's text portions. A handler attached to engineData sets
 * engineDataModified, which decides whether the engine text is taken from engineData or from the
 * stored bytes. RenderText draws the layer and fits its bounds to the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;

/// <summary>Represents the text data of a text layer.</summary>
[qcc]
internal sealed partial class TextLayerHandler : mgp
{
	/// <summary>
	/// Decodes and encodes the whole engine data; both encodings are set by the static constructor.
	/// </summary>
	private static readonly Encoding EngineDataEncoding;

	/// <summary>
	/// Used only by EscapeText to turn the new text into bytes.
	/// </summary>
	private static readonly Encoding TextEncoding;

	private qnv textResource;

	private ma textDataResource;

	private lth engineData;

	private efz engineDataModel;

	/// <summary>
	/// Set to true by _OnEngineDataChanged; once true, _GetEngineText serializes engineData instead
	/// of reading the stored item bytes.
	/// </summary>
	private bool engineDataModified;

	/// <summary>
	/// Recomputed by each UpdateText call and passed to aqxz whenever TextData is read.
	/// </summary>
	private bool fontSizeChanged;

	/// <summary>Initializes a new instance of the <see cref="TextLayerHandler" /> class.</summary>
	/// <param name="layer">The layer.</param>
	/// <param name="parameters">The parameters.</param>
	/// <param name="textResource">The text resource.</param>
	public TextLayerHandler(RasterSource layer, nhf parameters, qnv textResource) : base(layer, parameters)
	{
		engineData = null;
		engineDataModified = false;
		fontSizeChanged = false;
		this.textResource = textResource;
		// Must run after textResource is assigned, since it reads it; with a null textResource,
		// engineData stays null.
		_LoadEngineData();
	}

	static TextLayerHandler()
	{
		EngineDataEncoding = wfp.dzqi(ResourceStrings.ytj(1778441922));
		TextEncoding = wfp.dzqi(ResourceStrings.ytj(1778606741));
	}

	/// <inheritdoc/>
	public override ljc TextData
	{
		get
		{
			string engineText = _LoadEngineText();
			// The text is re-read from the stored item bytes on every call, so any change made
			// through engineData alone is not seen here.
			ljc textData = aqxz(ref engineText, fontSizeChanged, 0f);
			return textData;
		}
	}

	/// <inheritdoc/>
	public override Color Color
	{
		get
		{
			string engineText = _LoadEngineText();
			int index1 = engineText.IndexOf(ResourceStrings.ytj(1778600160), StringComparison.Ordinal);
			Color color;
			if (index1 != -1)
			{
				int index2 = engineText.IndexOf(ResourceStrings.ytj(1778860316), index1, StringComparison.Ordinal);
				int endIndex = engineText.IndexOf(ResourceStrings.ytj(1778744669), index1, StringComparison.Ordinal);
				// The value text runs from one character past index2 to two characters before
				// endIndex; for example index2=10 and endIndex=30 gives start 11 and length 18,
				// covering characters 11 to 28.
				string str = engineText.Substring(index2 + 1, endIndex - index2 - 2).Trim();
				// The number of space-separated parts decides between CMYK and ARGB parsing in
				// _ParseColor.
				string[] strArray = str.Split(' ');
				color = _ParseColor(strArray);
			}
			else
				color = Color.Black;
			return color;
		}
	}

	/// <inheritdoc/>
	public override string Name
	{
		get
		{
			string name = string.Empty;
			if (textResource != null)
			{
				// Returns the first pba item's value, or an empty string when there is no text
				// resource or no pba item.
				foreach (ijp item in textResource.ddbe())
				{
					if (item is pba nameResource)
					{
						name = nameResource.cvrz();
						break;
					}
				}
			}
			return name;
		}

		set
		{
			if (textResource == null) return;

			foreach (ijp item in textResource.ddbe())
			{
				if (item is pba nameResource)
				{
					// A '\0' character is appended to the stored value.
					nameResource.cvsa(value + '\0');
					return;
				}
			}
		}
	}

	/// <summary>
	/// Gets the transformation matrix elements.
	/// </summary>
	/// <returns>The matrix elements.</returns>
	internal double[] GetMatrixElements()
	{
		return textResource != null ? textResource.ddau() : null;
	}

	/// <summary>
	/// Sets the transformation matrix elements.
	/// </summary>
	/// <param name="matrixElements">new matrix elements.</param>
	internal void SetMatrixElements(double[] matrixElements)
	{
		if (textResource != null)
		{
			textResource.ddav(matrixElements);
		}
	}

	/// <inheritdoc/>
	internal override nnf Alignment
	{
		get
		{
			string engineText = _LoadEngineText();
			nnf result = new nnf();
			result.cppw(hmn.Near);
			// Alignment defaults to Near and changes only when this marker is found and a number
			// follows it.
			int length1 = engineText.IndexOf(ResourceStrings.ytj(1778600177), 0, StringComparison.Ordinal);
			if (length1 != -1)
			{
				int num1 = engineText.IndexOf(ResourceStrings.ytj(1778728232), length1 + 14, StringComparison.Ordinal);
				if (num1 != -1)
				{
					// The number is read from 14 characters past the marker's start up to the end
					// marker; for example length1=100 and num1=120 gives Substring(114, 6).
					string s = engineText.Substring(length1 + 14, num1 - length1 - 14);
					string str = s.Trim();
					// int.Parse throws FormatException if the trimmed text isn't an integer; 2
					// selects Center, 1 selects Far, and any other number keeps Near.
					int num2 = int.Parse(str);
					if (num2 == 2)
						result.cppw(hmn.Center);
					else if (num2 == 1)
						result.cppw(hmn.Far);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Gets the engine data.
	/// </summary>
	/// <returns>The engine data.</returns>
	internal lth GetEngineData()
	{
		return engineData;
	}

	/// <summary>
	/// Gets the engine data model.
	/// </summary>
	/// <returns>The engine data model.</returns>
	internal efz GetEngineDataModel()
	{
		return engineDataModel;
	}

	/// <summary>
	/// Determines whether the font size was changed by the last text update.
	/// </summary>
	/// <returns><c>true</c> if the font size was changed; otherwise, <c>false</c>.</returns>
	public bool IsFontSizeChanged()
	{
		return fontSizeChanged;
	}

	/// <inheritdoc/>
	public override void UpdateText(string text, Point position, float fontSize, Color color)
	{
		ieq licenseState = qwr.dffn((DisposableResource)ckcb());
		// Throws unless the state is Licensed, or it is Evaluation while rhl.dgtn() returns
		// Allowed.
		if ((licenseState != ieq.Evaluation || rhl.dgtn() != ptg.Allowed) && licenseState != ieq.Licensed)
		{
			throw new LicenseException(typeof(TextLayerHandler), this, ResourceStrings.ytj(1778613527));
		}
		UpdateTextInternal(text, position, fontSize, color);
	}

	private void UpdateTextInternal(string text, Point position, float fontSize, Color color)
	{
		bool isSamePosition = position.Y == ckcb().atsm() && position.X == ckcb().atso();
		// The Color getter parses the stored engine text, so it has to be read here, before that
		// text is rewritten below.
		bool isColorChanged = Color != color;
		if (!isSamePosition)
		{
			// Height and width are taken before the move, and the bottom and right edges are then
			// set from the new top-left, so moving keeps the layer's size.
			int height = ckcb().__nbdd86a6f524588bdce8bffe4();
			int width = ckcb().__nb123cf3724917ab855b763c0();
			ckcb().atsn(position.Y);
			ckcb().atsp(position.X);
			ckcb().atsr(ckcb().atsm() + height);
			ckcb().atst(ckcb().atso() + width);
			if (textResource != null)
			{
				// Matrix elements 4 and 5 receive the new left and top values.
				textResource.ddau()[4] = Convert.ToDouble(ckcb().atso());
				textResource.ddau()[5] = Convert.ToDouble(ckcb().atsm());
			}
		}
		RasterSource container = null;
		if (ckbz().coje().Length != 0)
		{
			container = ckbz().coje()[0];
			// When the first entry has no positive size, the first later entry with positive width
			// and height is used instead.
			if (container.__nb123cf3724917ab855b763c0() <= 0 || container.__nbdd86a6f524588bdce8bffe4() <= 0)
			{
				for (int i = 1; i < ckbz().coje().Length; i++)
				{
					if (ckbz().coje()[i].__nb123cf3724917ab855b763c0() > 0 && ckbz().coje()[i].__nbdd86a6f524588bdce8bffe4() > 0)
					{
						container = ckbz().coje()[i];
						break;
					}
				}
			}
			// Throws if no entry with positive size was found; an empty list throws a different
			// exception below.
			if (container.__nb123cf3724917ab855b763c0() <= 0 || container.__nbdd86a6f524588bdce8bffe4() <= 0)
			{
				throw new PsdImageException(ResourceStrings.ytj(1778600138));
			}
		}
		else
		{
			throw new PsdImageException(ResourceStrings.ytj(1778600115));
		}
		// Refreshes textDataResource before it is tested further down; a previous value is kept
		// when no ma resource is found.
		_FindTextDataResource();
		// The marker string is removed only from the saved text; the engine text, the portions and
		// Name all get the full text.
		string textToSave = text.Replace(ResourceStrings.ytj(1778737863), string.Empty);
		ckcf(textToSave);
		string engineText = _GetEngineText();
		_ReplaceText(ref engineText, text);
		SetColor(ref engineText, color);
		// TextData still reads the old stored text here, so this compares with the previous size:
		// a change greater than 0.1 counts, so going from 12 to 12.05 does not.
		fontSizeChanged = Math.Abs(TextData.cfpf() - fontSize) > 0.1;
		// The size is written into two nodes of engineData itself, separately from the engine text
		// string.
		GetEngineData().chtj().dxms().djft().akno().bzkz().__ne293fa59c9e17f04dc884383(fontSize);
		GetEngineData().chtj().dxms().djfv().cohc(0).ahuc().bzkz().__ne293fa59c9e17f04dc884383(fontSize);
		if (textDataResource != null)
		{
			_UpdateTextDataResource(text, fontSize, color);
		}
		aqxz(ref engineText, fontSizeChanged, fontSize);
		// Writes the edited text into every engine-data item of textResource.
		_SaveEngineText(engineText);
		jtl textLayer = (jtl)ckcb();
		string remaining = text;
		// Each portion takes as many characters as its current text holds; for example portions of
		// length 5 and 3 with "abcdefghij" get "abcde", then "fgh", and the leftover "ij" is
		// appended to the last portion, giving "fghij".
		ptr[] portions = textLayer.byjb().__na5b811a9d96a9b3c9a44c19d();
		for (int j = 0; j < portions.Length; j++)
		{
			ptr portion = portions[j];
			if (isColorChanged)
			{
				portion.__n8878c650d67eb948ca57a4e6().__n65531ee10545b2097684217a(color);
			}
			if (fontSizeChanged)
			{
				portion.__n8878c650d67eb948ca57a4e6().__ne293fa59c9e17f04dc884383(fontSize);
			}
			if (remaining.Length > 0)
			{
				int length;
				// An empty portion still takes one character, so it isn't skipped.
				if (portion.__nf7bb1b19286382d31f9e3d89().Length == 0)
				{
					length = 1;
				}
				else
				{
					length = portion.__nf7bb1b19286382d31f9e3d89().Length < remaining.Length ? portion.__nf7bb1b19286382d31f9e3d89().Length : remaining.Length;
				}
				string portionText = remaining.Substring(0, length);
				// A chunk that holds the marker somewhere other than at its end is cut just after
				// the first marker, so each portion ends at most one marker.
				if (portionText.Contains(ResourceStrings.ytj(1778737863)) && !portionText.EndsWith(ResourceStrings.ytj(1778737863)))
				{
					length = portionText.IndexOf(ResourceStrings.ytj(1778737863), StringComparison.Ordinal) + 1;
					portionText = remaining.Substring(0, length);
				}
				portion.__n20e66d3276e81f9a87bebfe7(portionText);
				remaining = remaining.Substring(length, remaining.Length - length);
			}
			else
			{
				// Removing index j over and over deletes this portion and every later one, because
				// each removal shifts the next portion into j.
				int count = portions.Length - j;
				for (int k = 0; k < count; k++)
				{
					textLayer.byjb().__n788e770f474364221a687c95(j);
				}
				break;
			}
			if (j == portions.Length - 1 && remaining.Length > 0)
			{
				if (remaining.Contains(ResourceStrings.ytj(1778737863)))
				{
					// When leftover text holds the marker, new portions are built from it; they
					// take the new color and size and three further style values from the last
					// portion, and are then appended.
					List<ptr> newPortions = rqi.dihh(remaining);
					foreach (ptr newPortion in newPortions)
					{
						newPortion.__n8878c650d67eb948ca57a4e6().__n65531ee10545b2097684217a(color);
						newPortion.__n8878c650d67eb948ca57a4e6().__ne293fa59c9e17f04dc884383(fontSize);
						((mxz)newPortion.__n8878c650d67eb948ca57a4e6()).__na58ef8b7e83d5a3e7528e3ae(portion.__n8878c650d67eb948ca57a4e6().__n6fc7ad660692c99368b0de64());
						((mxz)newPortion.__n8878c650d67eb948ca57a4e6()).__n572dc25f244d67ee8afd2bd3(portion.__n8878c650d67eb948ca57a4e6().__n091513f3164f7f6a82d5cb54());
						((mxz)newPortion.__n8878c650d67eb948ca57a4e6()).__n69e104f8fee62a6594808d25(portion.__n8878c650d67eb948ca57a4e6().__n1c214848ade127f34311ad73());
						textLayer.byjb().__n4a22878dedc37825a006d625(newPortion);
					}
				}
				else
				{
					portion.__n20e66d3276e81f9a87bebfe7(portion.__nf7bb1b19286382d31f9e3d89() + remaining);
				}
				remaining = string.Empty;
			}
		}
		// Goes through the Name setter, so a '\0' is appended to the stored name.
		Name = text;
		textLayer.byjb().__nb8856db46c85db07e9ffe936();
	}

	/// <summary>
	/// Replaces the color in the engine text.
	/// </summary>
	/// <param name="code">The engine text.</param>
	/// <param name="color">The color.</param>
	/// <returns>The written color values, or an empty string when the text holds no color.</returns>
	public string SetColor(ref string code, Color color)
	{
		int num = code.IndexOf(ResourceStrings.ytj(1778600160), StringComparison.Ordinal);
		string result;
		if (num != -1)
		{
			int num2 = code.IndexOf(ResourceStrings.ytj(1778860316), num, StringComparison.Ordinal);
			int num3 = code.IndexOf(ResourceStrings.ytj(1778744669), num, StringComparison.Ordinal);
			// Removes the characters from num2+2 through num3-2; for example num2=10 and num3=40
			// removes 27 characters starting at 12, and the new values are then inserted at 12.
			code = code.Remove(num2 + 2, num3 - num2 - 3);
			// Components are written in A, R, G, B order, the same order the four-value case of
			// _ParseColor reads.
			string str = _FormatColorComponent(color.A) + _FormatColorComponent(color.R) + _FormatColorComponent(color.G) + _FormatColorComponent(color.B);
			code = code.Insert(num2 + 2, str);
			result = str;
		}
		else
			result = string.Empty;
		return result;
	}

	/// <summary>
	/// Renders the layer text.
	/// </summary>
	/// <param name="applyAlignment">if set to <c>true</c> the horizontal alignment moves the layer.</param>
	internal void RenderText(bool applyAlignment)
	{
		jtl textLayer = (jtl)ckcb();
		IPaletteHost rendered = null;
		try
		{
			mic renderer = new mic(textLayer);
			rendered = renderer.ckgj(true);
			ieq licenseState = qwr.dffn((DisposableResource)rendered);
			if ((licenseState != ieq.Evaluation || rhl.dgtn() != ptg.Allowed) && licenseState != ieq.Licensed)
			{
				throw new LicenseException(typeof(ask), this, ResourceStrings.ytj(1778613527));
			}
			if (textLayer.byjj() != null && applyAlignment)
			{
				if (textLayer.byjj().cppv() == hmn.Far)
				{
					RasterSource layer = ckcb();
					// Uses the layer's width before the right edge is reset below, so the shift is
					// the old width minus the rendered width; for example 200 and 150 shift Far by
					// 50 and Center by 25, since the division is integer.
					layer.atsp(layer.atso() + (textLayer.__nb123cf3724917ab855b763c0() - rendered.__nb123cf3724917ab855b763c0()));
				}
				else if (textLayer.byjj().cppv() == hmn.Center)
				{
					RasterSource layer = ckcb();
					layer.atsp(layer.atso() + (textLayer.__nb123cf3724917ab855b763c0() - rendered.__nb123cf3724917ab855b763c0()) / 2);
				}
			}
			// After alignment, the bottom and right edges are set from the top-left plus the
			// rendered size.
			ckcb().atsr(ckcb().atsm() + rendered.__nbdd86a6f524588bdce8bffe4());
			ckcb().atst(ckcb().atso() + rendered.__nb123cf3724917ab855b763c0());
			xjp.xjr pixelCopier = new xjp.xjr(rendered, ckcb());
			Rectangle bounds = rendered.__n84bb8e6ec3b583e5e4ec5dd1();
			// Pixels are copied into the layer only when the rendered bounds are visible.
			if (bounds.IsVisible)
			{
				rendered.__nc58872b1e2bbfb9a288cd5be(rendered.__n84bb8e6ec3b583e5e4ec5dd1(), pixelCopier);
			}
			textLayer.byjg(rendered);
			ckcb().__n6ec2ff59716409c622beb5f1(true);
		}
		catch (Exception)
		{
			// On any failure the rendered image is detached from the layer and disposed before the
			// exception is rethrown.
			if (rendered != null)
			{
				textLayer.byjg(null);
				rendered.Dispose();
			}
			throw;
		}
	}

	/// <summary>
	/// Replaces the engine data of the text resource.
	/// </summary>
	/// <param name="newEngineData">The new engine data.</param>
	internal void ReplaceEngineData(lth newEngineData)
	{
		if (textResource != null)
		{
			for (int i = 0; i < textResource.ddbe().Length; i++)
			{
				if (textResource.ddbe()[i] is fth engineDataItem)
				{
					// Each engine-data item gets the serialized bytes and is parsed again, which
					// replaces engineData and engineDataModel.
					byte[] data = newEngineData.__n29b168bafbb14740a1e09ee0();
					engineDataItem.bghx(data);
					_ParseEngineData(data);
				}
			}
		}
	}

	/// <summary>
	/// Updates the text bounds in the text data resource.
	/// </summary>
	/// <param name="bounds">The bounds.</param>
	/// <param name="size">The size.</param>
	internal void UpdateTextDataBounds(RectangleF bounds, float size)
	{
		_FindTextDataResource();
		if (textDataResource != null)
		{
			Dictionary<string, object> values = textDataResource.abha();
			egr descriptor = ma.abgy(values);
			int index = textResource.ddbg();
			List<object> items = ivv.bulc(values, descriptor.__nfa72be64e4d4f3b286b7eebe());
			// The index from textResource must fall within the item list; bounds are serialized
			// and stored only when rlf.dhow returns true.
			if (items != null && items.Count > index)
			{
				if (rlf.dhow((Dictionary<string, object>)items[index], bounds, descriptor, size))
				{
					string key = textDataResource.abhb(values);
					textDataResource.abgv(key);
				}
			}
		}
	}

	private string _FormatColorComponent(int value)
	{
		float num = (float)value / 255f;
		// ToString uses the current culture here, so a comma decimal separator is replaced with a
		// dot.
		string str = num.ToString(ResourceStrings.ytj(1778600082)).Replace(',', '.');
		// For a nonzero value, a leading '0' is dropped; a zero value keeps its text unchanged.
		if (str[0] == '0' && value != 0)
			str = str.Remove(0, 1);
		string str2 = str + ResourceStrings.ytj(1778738002);
		return str2;
	}

	private void _UpdateTextDataResource(string text, double fontSize, Color color)
	{
		textDataResource.abhe(textResource.ddbg(), text, fontSize, color);
	}

	internal static byte[] EscapeText(string value, bool isFinalFormat)
	{
		byte[] buffer = TextEncoding.GetBytes(value);
		List<byte> list = new List<byte>();
		int length = buffer.Length;
		int num1 = 0;
		// Bytes are read in pairs, so the encoded text is treated as two-byte units, and a 92 (the
		// ASCII backslash) is placed before the second byte where needed.
		while (num1 < length - 1)
		{
			list.Add(buffer[num1]);
			// For example, the pair 0, 40 becomes 0, 92, 40; the same is done for 6, 40.
			if (buffer[num1] == 0 && buffer[num1 + 1] == 40)
				list.Add(92);
			if (buffer[num1] == 6 && buffer[num1 + 1] == 40)
				list.Add(92);
			// The pair 0, 47 gets a backslash only when isFinalFormat is false.
			if (buffer[num1] == 0 && buffer[num1 + 1] == 47 && !isFinalFormat)
				list.Add(92);
			_AddEscapingCharIfExist(buffer[num1], buffer[num1 + 1], list);
			list.Add(buffer[num1 + 1]);
			num1 += 2;
		}
		return list.ToArray();
	}

	private static void _AddEscapingCharIfExist(byte value1, byte value2, List<byte> result)
	{
		if (value1 == 92)
		{
			// When the first byte is a backslash, another backslash is placed before it; for
			// example the pair 92, 0 becomes 92, 92, 0.
			byte num = result[result.Count - 1];
			result.RemoveAt(result.Count - 1);
			result.Add(92);
			result.Add(num);
		}
		// A second byte of 92 or 41 gets a backslash placed before it.
		if (value2 != 92 && value2 != 41)
			return;
		result.Add(92);
	}

	private string _GetEngineText()
	{
		string result;
		// Only engineDataModified decides the source: serialized engineData, or the bytes stored
		// in the item.
		if (engineDataModified)
		{
			byte[] data = engineData.__n29b168bafbb14740a1e09ee0();
			result = EngineDataEncoding.GetString(data, 0, data.Length);
		}
		else
			result = _LoadEngineText();
		return result;
	}

	private void _ReplaceText(ref string codeToReplace, string code)
	{
		int indexOfStart = codeToReplace.IndexOf(ResourceStrings.ytj(1778600092), StringComparison.Ordinal);
		int indexOfSep1 = codeToReplace.IndexOf(ResourceStrings.ytj(1778739431), indexOfStart, StringComparison.Ordinal);
		// The replaced range starts three characters after the first separator that follows the
		// start marker, and ends three characters before the next end marker.
		int indexOfSep = indexOfSep1 + 3;
		int indexOfSep2 = codeToReplace.IndexOf(ResourceStrings.ytj(1778739439), indexOfSep + 1, StringComparison.Ordinal) - 3;
		byte[] buffer = EscapeText(code, false);
		string str = EngineDataEncoding.GetString(buffer, 0, buffer.Length);
		// For example, indexOfSep1=50 and an end marker at 80 give a start of 53 and an end of 77,
		// so 25 characters are removed and the escaped text is inserted at 53.
		codeToReplace = codeToReplace.Remove(indexOfSep, indexOfSep2 - indexOfSep + 1);
		codeToReplace = codeToReplace.Insert(indexOfSep, str);
	}

	private void _FindTextDataResource()
	{
		if (ckbz() != null && ckbz().cojg() != null)
		{
			foreach (ImageResource resource in ckbz().cojg())
			{
				if (resource is ma dataResource)
				{
					textDataResource = dataResource;
					break;
				}
			}
		}
	}

	private string _LoadEngineText()
	{
		string engineText = string.Empty;
		if (textResource != null)
		{
			// There is no break, so with several engine-data items the last one's text is used.
			foreach (ijp item in textResource.ddbe())
			{
				if (!(item is fth engineDataItem))
					continue;
				byte[] data = engineDataItem.bghw();
				engineText = EngineDataEncoding.GetString(data, 0, data.Length);
			}
		}
		// Throws when there is no text resource, no engine-data item, or the decoded text is
		// empty.
		if (string.IsNullOrEmpty(engineText))
			throw new PsdImageException(ResourceStrings.ytj(1778600808));
		return engineText;
	}

	private Color _ParseColor(string[] colorArray)
	{
		Color result;
		adm image = ckcb().aiea() as adm;
		ColorModes colorMode = image.aebf();
		// The five-value form is treated as alpha followed by C, M, Y and K only when the image is
		// in CMYK mode.
		if (colorArray.Length == 5 && colorMode == ColorModes.Cmyk)
		{
			int a = _ParseToRGBScaleValue(colorArray[0]);
			int num1 = _ParseToRGBScaleValue(colorArray[1]);
			int num2 = _ParseToRGBScaleValue(colorArray[2]);
			int num3 = _ParseToRGBScaleValue(colorArray[3]);
			int num4 = _ParseToRGBScaleValue(colorArray[4]);
			// Each channel is (255 - ink) * (255 - K) / 255; for example C=0 and K=51 gives red
			// 255 * 204 / 255 = 204.
			result = Color.FromArgb(a, (255 - num1) * (255 - num4) / 255, (255 - num2) * (255 - num4) / 255, (255 - num3) * (255 - num4) / 255);
		}
		else
		{
			// Any count other than four in this branch throws.
			if (colorArray.Length != 4)
			{
				throw new PsdImageException(ResourceStrings.ytj(1778600729));
			}
			int a = _ParseToRGBScaleValue(colorArray[0]);
			int r = _ParseToRGBScaleValue(colorArray[1]);
			int g = _ParseToRGBScaleValue(colorArray[2]);
			int b = _ParseToRGBScaleValue(colorArray[3]);
			result = Color.FromArgb(a, r, g, b);
		}
		return result;
	}

	private int _ParseToRGBScaleValue(string stringValue)
	{
		string str = stringValue;
		// A value that starts with '.' gets a prefix before parsing.
		if (str[0] == '.')
		{
			str = str.Insert(0, ResourceStrings.ytj(1778742451));
		}
		// The parse uses the invariant culture, and the cast truncates; for example 0.5 gives 127
		// and 1.0 gives 255.
		float num = float.Parse(str, CultureInfo.InvariantCulture);
		int num2 = (int)(num * 255f);
		return num2;
	}

	private void _SaveEngineText(string engineText)
	{
		_SetEngineData(EngineDataEncoding.GetBytes(engineText));
	}

	private void _SetEngineData(byte[] data)
	{
		// Writes the same bytes into every engine-data item.
		if (textResource != null)
		{
			foreach (ijp item in textResource.ddbe())
			{
				if (item is fth engineDataItem)
				{
					engineDataItem.bghx(data);
				}
			}
		}
	}

	private void _LoadEngineData()
	{
		if (textResource != null)
		{
			foreach (ijp item in textResource.ddbe())
			{
				if (item is fth engineDataItem)
				{
					byte[] data = engineDataItem.bghw();
					_ParseEngineData(data);
					// The handler is attached to the engineData just built from this item, so with
					// several items the fields end up holding the last one's data.
					engineData.edod(new EventHandler(_OnEngineDataChanged));
				}
			}
		}
	}

	private void _ParseEngineData(byte[] data)
	{
		fyo stream = new fyo(data);
		ivv parser = new ivv(stream);
		// The cast throws InvalidCastException if the parsed root isn't a string-keyed dictionary;
		// engineData and engineDataModel are both built from that same dictionary.
		Dictionary<string, object> values = (Dictionary<string, object>)parser.bull();
		engineData = new lth(values);
		engineDataModel = new efz(values);
		aqyh(engineData.chtj().dxms());
	}

	/// <summary>
	/// Called when the engine data changes.
	/// </summary>
	/// <param name="sender">The object source.</param>
	/// <param name="e">The arguments event.</param>
	private void _OnEngineDataChanged(object sender, EventArgs e)
	{
		// Only sets the flag; the engine text is re-serialized later, when _GetEngineText runs.
		engineDataModified = true;
	}
}
