/*
 * Turns a parsed tree of ConfigNode elements into one page of nested canvases. RenderDocument runs
 * a fixed series of passes over the tree: it parses inline text entries into the text table,
 * copies referenced and inherited properties down to children, loads embedded data into the value
 * holder, resolves text references through the font factory, registers definitions, fills default
 * properties and resolves layouts. RenderChildren and RenderNode then walk the tree and emit
 * canvases, clips, filters, shapes, text and images. The passes share state through this
 * instance's dictionaries and the path converter's element and definition maps, so their order
 * matters. The first node of type 1522868230 fixes the page size, viewport and clip bounds, and
 * the finished canvas is rescaled from pixels to points.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Keeps per-document state across all passes of a render. Nothing in this class clears its
/// dictionaries, so every entry added during one render is still present in the next render on the
/// same instance.
/// </summary>
internal sealed class PageRenderer3 : IRenderer2, IDisposable
{
	/// <summary>
	/// Filter graphs keyed by id. FilterConverter.RegisterFilterEffect fills it from
	/// CollectDefinitions and RenderNode, and RenderChildren reads it through the renderer argument
	/// cast to PageRenderer3.
	/// </summary>
	internal System.Collections.Generic.Dictionary<string, FilterGraph> resourceImages;

	/// <summary>
	/// Counts images drawn through RenderImagePair. The second image of a pair receives the count
	/// before the increment as its level.
	/// </summary>
	private int imageCounter;
	/// <summary>
	/// Image list items keyed by their id property. RenderImageList fills it and RenderImagePair
	/// reads it, so a pair can only name items already registered by a list.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, ConfigNode> nodesById;
	private UnitConverter unitConverter;
	private TransformParser transformParser;
	private PathConverter4 pathConverter;
	internal static float DefaultSize;
	private TextRunRenderer textRenderer;
	private TypedValueHolder valueHolder;
	private LocalizedTextTable textTable;
	private FileLoaderBase resourceLoader;
	/// <summary>
	/// Maps an id, with its first character removed, to the Properties dictionary of the node that
	/// declared it. The dictionary is stored by reference, so values added to that node later are
	/// also seen by later lookups.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, System.Collections.IDictionary> referencedProperties;
	private System.Drawing.SizeF pageSize;
	/// <summary>
	/// Caches handlers from HandlerFactory4, keyed by the name the factory returns.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, INameProvider2> nameProviders;
	private string documentPath;
	private FontFactory2 fontFactory;
	private System.Drawing.RectangleF clipBounds;
	private float lengthLimit;
	/// <summary>
	/// False means the next node of type 1522868230 that RenderChildren reaches must compute the
	/// page size and viewport. After that it is true, and nested nodes of that type only get their
	/// own translated canvas.
	/// </summary>
	private bool renderingRequested;
	/// <summary>
	/// The three node types that may register their properties under an id in
	/// ApplyInheritedAttributes. Only these types copy properties 1522934845 and 1522935915 onto
	/// their alternate keys.
	/// </summary>
	private static readonly System.Collections.Generic.List<string> referenceableNodeNames;

	static PageRenderer3()
	{
		PageRenderer3.DefaultSize = 16f;
		PageRenderer3.referenceableNodeNames = new System.Collections.Generic.List<string>() { StringTable.GetString(1522868230), StringTable.GetString(1523046918), StringTable.GetString(1522561300) };
	}

	/// <summary>
	/// Fields are created in dependency order: the unit converter and transform parser must exist
	/// before the path converter and text renderer, which are given them.
	/// </summary>
	public PageRenderer3()
	{
		this.nodesById = new System.Collections.Generic.Dictionary<string, ConfigNode>();
		this.resourceImages = new System.Collections.Generic.Dictionary<string, FilterGraph>();
		this.valueHolder = new TypedValueHolder();
		this.textTable = new LocalizedTextTable();
		this.unitConverter = new UnitConverter();
		this.transformParser = new TransformParser();
		this.pathConverter = new PathConverter4(this.unitConverter, this.transformParser);
		this.resourceLoader = new DefaultResourceLoader();
		this.referencedProperties = new System.Collections.Generic.Dictionary<string, System.Collections.IDictionary>();
		this.pageSize = System.Drawing.SizeF.Empty;
		this.fontFactory = new FontFactory2(FontFactory2.GetDefaultSources());
		// The text renderer receives the loader that exists at this point.
		this.textRenderer = new TextRunRenderer(this.pathConverter, this.unitConverter, this.transformParser, this.resourceLoader, this.valueHolder, this.fontFactory);
		this.nameProviders = new System.Collections.Generic.Dictionary<string, INameProvider2>();
		this.lengthLimit = System.Single.PositiveInfinity;
		Log2.Write(StringTable.GetString(1522559717), LogLevel.Debug);
	}

	public PageRenderer3(FileLoaderBase _objResourceLoader)
		: this()
	{
		// Runs after the parameterless constructor, so the text renderer keeps the default loader
		// created there. Only this class's own loads use the loader passed in here.
		this.resourceLoader = _objResourceLoader;
	}

	public System.Drawing.SizeF GetPageSize()
	{
		return this.pageSize;
	}

	/// <summary>
	/// Walks the whole tree depth-first. Each node of type 1522717788 has its children's GetPath
	/// text joined and parsed into the shared text table, so entries from every such node
	/// accumulate there. _blnDownload is only passed down the recursion.
	/// </summary>
	private void CollectStyles(ConfigNode _objRootNode, bool _blnDownload)
	{
		if (_objRootNode.GetName() == StringTable.GetString(1522717788))
		{
			string text = string.Empty;
			foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
			{
				text += current.Value.GetPath();
			}
			this.textTable.ParseEntries(text);
		}
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 in _objRootNode.GetChildren())
		{
			// Matching nodes are still descended into, so nested matches are parsed as well.
			this.CollectStyles(current2.Value, _blnDownload);
		}
	}

	/// <summary>
	/// Searches depth-first and stops at the first node of either of two types on each branch; the
	/// children of a matching node are never visited. Both branches open text through a
	/// TextFormatter container and store the result in valueHolder, so a later match calls SetValue
	/// again.
	/// </summary>
	private void LoadEmbeddedData(ConfigNode _objRootNode)
	{
		if (_objRootNode.GetName() == StringTable.GetString(1522717788))
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
			{
				stringBuilder.Append(current.Value.GetPath());
			}
			IContainer2 container = new TextFormatter().CreateContainer(null, new ResourceAdapter((IElementFactory)this.resourceLoader));

			this.valueHolder.SetValue(container.Open(stringBuilder.ToString()));
			return;
		}
		if (_objRootNode.GetName() == StringTable.GetString(1522939747))
		{
			// Loads external data only when two properties hold exact expected values and a third
			// property, used as the resource name, is present. Otherwise the node is skipped along
			// with its whole subtree.
			if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522945549)) && _objRootNode.Properties[StringTable.GetString(1522945549)] == StringTable.GetString(1522948339) && _objRootNode.Properties.ContainsKey(StringTable.GetString(1522559685)) && _objRootNode.Properties[StringTable.GetString(1522559685)] == StringTable.GetString(1522559695) && _objRootNode.Properties.ContainsKey(StringTable.GetString(1522944343)))
			{
				EncodedBytes encodedBytes = this.resourceLoader.CreateElement(this, new StringEventArgs(_objRootNode.Properties[StringTable.GetString(1522944343)]));
				// The loaded bytes are decoded as UTF-8 before they are parsed.
				string text = Encoding.UTF8.GetString(encodedBytes.GetData());
				IContainer2 container2 = new TextFormatter().CreateContainer(null, new ResourceAdapter((IElementFactory)this.resourceLoader));

				this.valueHolder.SetValue(container2.Open(text));
			}
			return;
		}
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 in _objRootNode.GetChildren())
		{
			ConfigNode _objRootNode2 = current2.Value;
			if (_objRootNode2 != null)
			{
				this.LoadEmbeddedData(_objRootNode2);
			}
		}
	}

	/// <summary>
	/// Runs pre-order, so a node's own properties are settled before it pushes listed properties to
	/// its children. The next child then propagates them further when its own turn comes. Subtrees
	/// under type 1522868232 are not touched.
	/// </summary>
	private void ApplyInheritedAttributes(ConfigNode _objRootNode, bool _blnDownload)
	{
		if (_objRootNode.GetName() == StringTable.GetString(1522868232))
		{
			return;
		}
		// A referenceable node whose id value starts with the marker registers its Properties
		// under the value without its first character. For example, the marker followed by "abc"
		// is stored under "abc". Only one character is removed, so the marker must be a single
		// character.
		if (_objRootNode.Properties.TryGetValue(StringTable.GetString(1522718211), out var text) && PageRenderer3.referenceableNodeNames.Contains(_objRootNode.GetName()) && text.StartsWith(StringTable.GetString(1522945851)))
		{
			text = text.Remove(0, 1);
			this.referencedProperties[text] = _objRootNode.Properties;
		}
		// Merges properties from the referenced node into this one. A node's own values win, and
		// one key is never copied. The reference resolves only if the target was visited earlier
		// in this depth-first walk, meaning it is an ancestor or an earlier node in document
		// order.
		if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522945840)))
		{
			string key = _objRootNode.Properties[StringTable.GetString(1522945840)].ToString();
			if (this.referencedProperties.TryGetValue(key, out var dictionary))
			{
				foreach (System.Collections.DictionaryEntry dictionaryEntry in dictionary)
				{
					string text2 = dictionaryEntry.Key as string;
					if (!(text2.ToString() == StringTable.GetString(1522931532)) && !_objRootNode.Properties.ContainsKey(text2))
					{
						_objRootNode.Properties[text2] = (dictionaryEntry.Value as string);
					}
				}
			}
		}
		if (_objRootNode.Properties.TryGetValue(StringTable.GetString(1522934845), out text) && PageRenderer3.referenceableNodeNames.Contains(_objRootNode.GetName()))
		{
			_objRootNode.Properties[StringTable.GetString(1522559551)] = text.ToString();
		}
		if (_objRootNode.Properties.TryGetValue(StringTable.GetString(1522935915), out text) && PageRenderer3.referenceableNodeNames.Contains(_objRootNode.GetName()))
		{
			_objRootNode.Properties[StringTable.GetString(1522559510)] = text.ToString();
		}
		// Nodes of type 1522925589 that have none of three properties get a default for one of
		// them. The guard keeps Add from throwing on a duplicate key.
		if (_objRootNode.GetName() == StringTable.GetString(1522925589) && !_objRootNode.Properties.ContainsKey(StringTable.GetString(1522945840)) && !_objRootNode.Properties.ContainsKey(StringTable.GetString(1522926272)) && !_objRootNode.Properties.ContainsKey(StringTable.GetString(1522690880)))
		{
			_objRootNode.Properties.Add(StringTable.GetString(1522926272), StringTable.GetString(1522698032));
		}
		if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522945164)))
		{
			// Looks up the node's property value in the text table and splits the matches into
			// entries, then splits each entry into key and value. Empty pieces are dropped,
			// entries with fewer than two parts are ignored, and any parts after the second are
			// discarded.
			string[] array = this.textTable.FindMatchingValues(_objRootNode.Properties[StringTable.GetString(1522945164)]).Split(new string[] { StringTable.GetString(1522883709) }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new string[] { StringTable.GetString(1522931419) }, StringSplitOptions.RemoveEmptyEntries);
				if (array2.Length >= 2)
				{
					string text3 = array2[0].Trim();
					string text4 = array2[1].Trim();
					_objRootNode.Properties[text3] = text4;

					// The key is wrapped in delimiters before the containment test, so it matches
					// only a whole listed name, never part of a longer listed name.
					if (GeneralUtils.ContainsText(StringTable.GetString(1522559678), StringTable.GetString(1522929999) + text3 + StringTable.GetString(1522929999), true))
					{
						PageRenderer3.PropagateAttribute(_objRootNode, text3, text4, _blnDownload);
					}
				}
			}
		}
		// For the inline-entry property, each parsed entry that is on the list is propagated to
		// the children but is not written onto this node. Any other listed property is propagated
		// as it stands. _blnDownload acts as the overwrite flag, and RenderDocument passes false,
		// so children keep their own values.
		foreach (System.Collections.Generic.KeyValuePair<string, string> current in _objRootNode.Properties)
		{
			string key2 = current.Key.ToString();
			string text5 = current.Value.ToString();
			if (!(current.Key.ToString() == StringTable.GetString(1522931532)))
			{
				if (current.Key.ToString() == StringTable.GetString(1522717788))
				{
					string[] array3 = text5.Split(new string[] { StringTable.GetString(1522883709) }, StringSplitOptions.RemoveEmptyEntries);
					for (int j = 0; j < array3.Length; j++)
					{
						string[] array4 = array3[j].Split(new string[] { StringTable.GetString(1522931419) }, StringSplitOptions.RemoveEmptyEntries);
						if (array4.Length >= 2)
						{
							key2 = array4[0].Trim();
							text5 = array4[1].Trim();
							if (GeneralUtils.ContainsText(StringTable.GetString(1522559678), StringTable.GetString(1522929999) + key2 + StringTable.GetString(1522929999), true))
							{
								PageRenderer3.PropagateAttribute(_objRootNode, key2, text5, _blnDownload);
							}
						}
					}
				}
				else if (GeneralUtils.ContainsText(StringTable.GetString(1522559678), StringTable.GetString(1522929999) + current.Key.ToString() + StringTable.GetString(1522929999), true))
				{
					PageRenderer3.PropagateAttribute(_objRootNode, key2, text5, _blnDownload);
				}
			}
		}
		using (System.Collections.Generic.Dictionary<int, ConfigNode>.Enumerator enumerator3 = _objRootNode.GetChildren().GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 = enumerator3.Current;
				this.ApplyInheritedAttributes(current2.Value, _blnDownload);
			}
		}
	}

	/// <summary>
	/// Affects only the direct children. Two keys are copied only from the four container-like
	/// types and never replace a child's value. One key is never copied by the general branch. Any
	/// other key is added when missing, or replaced when _blnOverwrite is true.
	/// </summary>
	private static void PropagateAttribute(ConfigNode _objRootNode, string _strKey, string _strValue, bool _blnOverwrite)
	{
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
		{
			if (_strKey == StringTable.GetString(1523047070) || _strKey == StringTable.GetString(1523047046))
			{
				if ((_objRootNode.GetName() == StringTable.GetString(1523046918) || _objRootNode.GetName() == StringTable.GetString(1522868230) || _objRootNode.GetName() == StringTable.GetString(1522698908) || _objRootNode.GetName() == StringTable.GetString(1522905925)) && !current.Value.Properties.ContainsKey(_strKey))
				{
					current.Value.Properties.Add(_strKey, _strValue);
				}
			}
			else if (!(_strKey == StringTable.GetString(1522561450)) && (!current.Value.Properties.ContainsKey(_strKey) || _blnOverwrite))
			{
				// Removing and then adding has the same effect as assigning the key.
				if (_blnOverwrite && current.Value.Properties.ContainsKey(_strKey))
				{
					current.Value.Properties.Remove(_strKey);
				}
				current.Value.Properties.Add(_strKey, _strValue);
			}
			// These two keys are assigned after the branches above, so they overwrite a child's
			// value even when _blnOverwrite is false.
			if (_strKey == StringTable.GetString(1522559551))
			{
				current.Value.Properties[StringTable.GetString(1522559551)] = _strValue;
			}
			if (_strKey == StringTable.GetString(1522559510))
			{
				current.Value.Properties[StringTable.GetString(1522559510)] = _strValue;
			}
		}
	}

	/// <summary>
	/// Fills in, for every node in the tree, each property the handler lists that the node lacks,
	/// taking the value from NameMapping's global map. Existing values are never overwritten, and
	/// names missing from the map stay unset.
	/// </summary>
	private void ApplyDefaultAttributes(ConfigNode _objRootNode)
	{
		string text = _objRootNode.GetName();
		// The cache is read by node name but written under the name the factory returns. A cache
		// hit therefore needs the two names to be equal.
		if (!this.nameProviders.TryGetValue(text, out var objPropertyStore))
		{
			objPropertyStore = HandlerFactory4.CreateFormatHandler(_objRootNode.GetName(), out var text2);
			if (!this.nameProviders.ContainsKey(text2))
			{
				this.nameProviders.Add(text2, objPropertyStore);
			}
		}
		System.Collections.Generic.Dictionary<string, string> dictionary = NameMapping.GetNameMap();
		System.Collections.Generic.IList<string> enumerable = objPropertyStore.GetNames();
		System.Collections.Generic.Dictionary<string, string> properties = _objRootNode.Properties;
		foreach (string current in enumerable)
		{
			if (!properties.ContainsKey(current))
			{
				if (dictionary.TryGetValue(current, out var text2))
				{
					properties.Add(current, text2);
				}
			}
		}
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 in _objRootNode.GetChildren())
		{
			this.ApplyDefaultAttributes(current2.Value);
		}
	}

	/// <summary>
	/// Scans the direct children of a definitions node. It registers font definitions, a glyph map,
	/// path definitions, painter elements and filters, and recurses only into groups without an id.
	/// Any exception ends the scan at that point: entries registered before the failure stay, and
	/// the remaining children are skipped.
	/// </summary>
	private void CollectDefinitions(ConfigNode _objRootNode)
	{
		try
		{
			foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
			{
				ConfigNode _objRootNode2 = current.Value;
				if (_objRootNode2.GetName() == StringTable.GetString(1522946508))
				{
					this.textRenderer.RegisterFontDefinitions(_objRootNode2);
				}
				else if (StringTable.GetString(1523046918).Equals(_objRootNode2.GetName()) && !_objRootNode2.Properties.ContainsKey(StringTable.GetString(1522945840)))
				{
					this.CollectDefinitions(_objRootNode2);
				}
				else
				{
					// For this type with an id, each child of type 1522558338 maps the parent id
					// to its reference value with the marker removed. The first mapping for an id
					// wins. The continue that follows skips the filter check and the generic
					// registration below.
					if (_objRootNode2.Properties.ContainsKey(StringTable.GetString(1522945840)) && _objRootNode2.GetName() == StringTable.GetString(1522558352))
					{
						using (System.Collections.Generic.Dictionary<int, ConfigNode>.Enumerator enumerator = _objRootNode2.GetChildren().GetEnumerator())
						{
							while (enumerator.MoveNext())
							{
								System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 = enumerator.Current;
								ConfigNode _objRootNode3 = current2.Value;
								if (_objRootNode3.GetName() == StringTable.GetString(1522558338))
								{
									string text = _objRootNode3.Properties[StringTable.GetString(1522718211)].ToString();
									if (text.StartsWith(StringTable.GetString(1522945851)))
									{
										text = text.Remove(0, 1);
									}
									if (_objRootNode3.Properties.ContainsKey(StringTable.GetString(1522718211)) && !this.textRenderer.GetGlyphMap().ContainsKey(_objRootNode2.Properties[StringTable.GetString(1522945840)].ToString()))
									{
										this.textRenderer.GetGlyphMap().Add(_objRootNode2.Properties[StringTable.GetString(1522945840)].ToString(), text);
									}
								}
							}
							continue;
						}
					}
					// Any other node with an id goes into the path definitions when it has type
					// 1522558067, and into the painter's element map otherwise. RenderChildren and
					// RenderReference later resolve references against these maps.
					if (_objRootNode2.Properties.ContainsKey(StringTable.GetString(1522945840)))
					{
						if (_objRootNode2.GetName() == StringTable.GetString(1522558067))
						{
							this.pathConverter.GetDefinitions().Add(_objRootNode2.Properties[StringTable.GetString(1522945840)].ToString(), current.Value);
						}
						else
						{
							this.pathConverter.GetPainter().GetElements().Add(_objRootNode2.Properties[StringTable.GetString(1522945840)].ToString(), current.Value);
						}
					}
				}
				// Runs for every child that did not take the continue above, including groups that
				// were just recursed into. The page size is not known yet, so an empty size is
				// passed.
				if (_objRootNode2.GetName() == StringTable.GetString(1522690803))
				{
					FilterConverter.RegisterFilterEffect(_objRootNode2, this.resourceImages, this.pathConverter, default(System.Drawing.SizeF));
				}
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522558048) + ex.Message, LogLevel.Debug);
		}
		Log2.Write(StringTable.GetString(1522558029), LogLevel.Debug);
	}

	public Aspose.Rendering.GarmenixPage RenderFile(string _strDocPath, System.Drawing.Size _objBoxSize)
	{
		PageSource pageSource = XmlMetadataParser.ParseXmlFromMarker(_strDocPath);
		Log2.Write(StringTable.GetString(1522557986), LogLevel.Debug);
		return this.RenderDocument(pageSource, _objBoxSize);
	}

	/// <summary>
	/// The passes run in a fixed order because each reads what an earlier one stored: the text
	/// table is filled before inheritance uses it, and definitions exist before layouts and
	/// rendering resolve references. A null root throws before any state changes.
	/// </summary>
	public Aspose.Rendering.GarmenixPage RenderDocument(PageSource _objRoot, System.Drawing.Size _objBoxSize)
	{
		if (_objRoot == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522557955));
		}
		// Kept so RenderImage can resolve relative image paths against the document's directory.
		this.documentPath = _objRoot.GetSuffix();
		this.CollectStyles(_objRoot.GetFont(), false);
		Log2.Write(StringTable.GetString(1522558196), LogLevel.Debug);
		Aspose.Rendering.GarmenixCanvas garmenixCanvas = new Aspose.Rendering.GarmenixCanvas();
		this.ApplyInheritedAttributes(_objRoot.GetFont(), false);
		Log2.Write(StringTable.GetString(1522558160), LogLevel.Debug);
		this.LoadEmbeddedData(_objRoot.GetFont());
		Log2.Write(StringTable.GetString(1522558135), LogLevel.Debug);
		this.ProcessStyleReferences(_objRoot.GetFont(), _objRoot.GetSuffix());
		Log2.Write(StringTable.GetString(1522558097), LogLevel.Debug);
		// FindNodes never returns the root itself. Every matching descendant is processed, parents
		// before nested matches.
		foreach (ConfigNode current in PageRenderer3.FindNodes(StringTable.GetString(1522868232), _objRoot.GetFont()))
		{
			this.CollectDefinitions(current);
		}
		this.ApplyDefaultAttributes(_objRoot.GetFont());
		// This first layout pass uses the box size. RenderChildren resolves layouts again once the
		// page size is known.
		this.UpdateLayouts(_objRoot.GetFont(), _objBoxSize);
		Log2.Write(StringTable.GetString(1522558845), LogLevel.Debug);
		// Starts at zero. The first node of type 1522868230 reached during rendering writes the
		// resolved page size into it through the ref parameter.
		System.Drawing.SizeF dp = new System.Drawing.SizeF(0f, 0f);
		this.RenderNodes(_objRoot.GetFont(), garmenixCanvas, _objBoxSize, ref dp);
		// A dimension still at zero falls back to the canvas content bounds. Right and Bottom are
		// used so any offset from the origin is included; for example, X = 10 with Width = 90
		// gives 100.
		if (dp.Width == 0f || dp.Height == 0f)
		{
			BoundsCalculator boundsCalculator = new BoundsCalculator();
			System.Drawing.RectangleF rectangleF = boundsCalculator.GetBounds(garmenixCanvas);
			if (dp.Width == 0f)
			{
				dp.Width = rectangleF.Right;
			}
			if (dp.Height == 0f)
			{
				dp.Height = rectangleF.Bottom;
			}
		}
		// Both dimensions are converted at a fixed 96 DPI.
		float width = (float)UnitConverter2.PixelsToPointsAtDpi(dp.Width, 96d);
		float height = (float)UnitConverter2.PixelsToPointsAtDpi(dp.Height, 96d);
		Aspose.Rendering.GarmenixPage garmenixPage = new Aspose.Rendering.GarmenixPage(width, height);
		if (garmenixCanvas.GetTransform() == null)
		{
			garmenixCanvas.SetTransform(new Transform2D());
		}
		// The ratio of converted size to pixel size. For example, if 800 converts to 600, the
		// scale is 0.75. Float division does not throw, so a dimension still at zero here gives
		// NaN or infinity.
		float num3 = width / dp.Width;
		float num4 = height / dp.Height;

		// The scale is read before the page scale is appended, so the check below sees the
		// canvas's own scale.
		float scaleX = garmenixCanvas.GetTransform().ScaleX;
		float scaleY = garmenixCanvas.GetTransform().ScaleY;

		garmenixCanvas.GetTransform().Scale(num3, num4, System.Drawing.Drawing2D.MatrixOrder.Append);

		// The root's style matrix is appended after the page scale, and only when the canvas had
		// unit scale on both axes.
		if (_objRoot.Style != null && scaleX == 1f && scaleY == 1f)
		{
			garmenixCanvas.GetTransform().Multiply(_objRoot.Style, System.Drawing.Drawing2D.MatrixOrder.Append);
		}
		garmenixPage.Add(garmenixCanvas);
		Log2.Write(StringTable.GetString(1522558797), LogLevel.Debug);
		return garmenixPage;
	}

	/// <summary>
	/// Searches the whole tree. Text children of each node of type 1522717788 are handed to
	/// PathExtractor with the document path and the font factory, but only when their trimmed
	/// lower-case text contains the marker.
	/// </summary>
	private void ProcessStyleReferences(ConfigNode _objRootNode, string _strFileFullPath)
	{
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
		{
			ConfigNode _objRootNode2 = current.Value;
			if (_objRootNode2.GetName() == StringTable.GetString(1522717788))
			{
				foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current2 in _objRootNode2.GetChildren())
				{
					ConfigNode _objRootNode3 = current2.Value;
					if (_objRootNode3.GetPath().Trim().ToLower().IndexOf(StringTable.GetString(1522975743)) > -1)
					{
						PathExtractor.ProcessReferences(_objRootNode3.GetPath(), _strFileFullPath, this.fontFactory);
					}
				}
			}
			this.ProcessStyleReferences(_objRootNode2, _strFileFullPath);
		}
	}

	/// <summary>
	/// Passes false, so the first node of type 1522868230 reached computes the page size, viewport
	/// and clip bounds.
	/// </summary>
	public void RenderNodes(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.Size _objBoxSize, ref System.Drawing.SizeF _objPageSize)
	{
		this.RenderNodes(_objRootNode, _objParentGraphics, _objBoxSize, ref _objPageSize, false);
		Log2.Write(StringTable.GetString(1522558752), LogLevel.Debug);
	}

	public void RenderNodes(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.Size _objBoxSize, ref System.Drawing.SizeF _objPageSize, bool requestRendering)
	{
		// Passing true skips page sizing entirely: pageSize keeps its current value and the ref
		// size is not set by that block.
		this.renderingRequested = requestRendering;
		this.RenderChildren(_objRootNode, _objParentGraphics, _objBoxSize, ref _objPageSize, this);
		Log2.Write(StringTable.GetString(1522558752), LogLevel.Debug);
	}

	/// <summary>
	/// Depth-first, pre-order collection of matching descendants. Matches inside matches are
	/// included after their parent, and null children are skipped.
	/// </summary>
	private static System.Collections.Generic.List<ConfigNode> FindNodes(string _strNodeTypeLabel, ConfigNode _objRootNode)
	{
		System.Collections.Generic.List<ConfigNode> list = new System.Collections.Generic.List<ConfigNode>();
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
		{
			ConfigNode node = current.Value;
			if (node != null)
			{
				if (node.GetName() == _strNodeTypeLabel)
				{
					list.Add(node);
				}
				list.AddRange(PageRenderer3.FindNodes(_strNodeTypeLabel, node));
			}
		}
		return list;
	}

	/// <summary>
	/// Resolves the layout of every descendant but not of the root passed in. The same tree can be
	/// resolved more than once with different sizes.
	/// </summary>
	private void UpdateLayouts(ConfigNode _objRootNode, System.Drawing.SizeF _objPageSize)
	{
		foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
		{
			ConfigNode node = current.Value;
			if (node != null)
			{
				node.Layout.Resolve(this.transformParser, this.unitConverter, _objPageSize);
				this.UpdateLayouts(node, _objPageSize);
			}
		}
	}

	/// <summary>
	/// Draws the children of a node into _objParentGraphics. Children are read by integer key from
	/// 0 to Count - 1, so child keys must be consecutive from zero. Any exception ends this level:
	/// the remaining siblings are skipped and the caller's level continues.
	/// </summary>
	private void RenderChildren(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.Size _objBoxSize, ref System.Drawing.SizeF _objPageSize, IRenderer2 renderer)
	{
		try
		{
			string text2;
			if (_objRootNode.GetName() == StringTable.GetString(1522868230))
			{
				Log2.Write(StringTable.GetString(1522558747), LogLevel.Debug);

				if (!this.renderingRequested)
				{
					this.renderingRequested = true;
					// The box size is resolved into the page width and height, which also become
					// the viewport used for unit conversion.
					ImageSizeResolver imageSizeResolver = _objRootNode.MeasureBounds();
					imageSizeResolver.GetContentBounds();
					System.Drawing.RectangleF rectangleF2 = imageSizeResolver.GetClipBounds();
					imageSizeResolver.ResolveSize(_objBoxSize, out float _width, out float _height);
					_objPageSize = new System.Drawing.SizeF(_width, _height);
					this.unitConverter.SetViewportWidth(_objPageSize.Width);
					this.unitConverter.SetViewportHeight(_objPageSize.Height);
					// When the node has viewBox values, the viewport switches to the clip bounds'
					// size, and a transform aligning those values to the page size is appended to
					// the parent canvas. The alignment comes from property 1522558730, or the
					// default from StringTable otherwise.
					if (XmlMetadataParser.TryReadViewBoxValues(_objRootNode, out float[] _adblCTM))
					{
						this.unitConverter.SetViewportWidth(rectangleF2.Width);
						this.unitConverter.SetViewportHeight(rectangleF2.Height);
						string text = StringTable.GetString(1522539164);
						if (_objRootNode.Properties.TryGetValue(StringTable.GetString(1522558730), out text2))
						{
							text = text2;
						}
						Transform2D viewBoxTransform = this.transformParser.ComputeAlignedViewBox(_adblCTM, _objPageSize.Width, _objPageSize.Height, text);
						if (_objParentGraphics.GetTransform() == null)
						{
							_objParentGraphics.SetTransform(new Transform2D());
						}
						_objParentGraphics.GetTransform().Multiply(viewBoxTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
					}
					this.pageSize = _objPageSize;
					this.clipBounds = rectangleF2;
				}
				// Inline entries are parsed into Metadata only while it is empty, which happens
				// once per node. The first value for a key wins, and only the first two parts
				// split at ':' are kept.
				if (_objRootNode.Properties.TryGetValue(StringTable.GetString(1522717788), out text2) && _objRootNode.Metadata.Count == 0)
				{
					Log2.Write(StringTable.GetString(1522558956), LogLevel.Debug);
					string[] array = TextRunRenderer.StripUnits(text2.ToString()).Split(new string[] { StringTable.GetString(1522883709) }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < array.Length; i++)
					{
						string text3 = array[i];
						string[] array2 = text3.Split(new char[] { ':' });
						if (array2.Length >= 2 && !_objRootNode.Metadata.ContainsKey(array2[0].Trim()))
						{
							_objRootNode.Metadata.Add(array2[0].Trim(), array2[1].Trim());
						}
					}
					if (_objRootNode.Metadata.ContainsKey(StringTable.GetString(1522936520)) && _objRootNode.Metadata[StringTable.GetString(1522936520)].ToString() == StringTable.GetString(1522939099))
					{
						if (_objRootNode.Metadata.ContainsKey(StringTable.GetString(1522928303)))
						{
							// The value ParseLength returns is not kept here.
							this.unitConverter.ParseLength(_objRootNode.Metadata[StringTable.GetString(1522928303)].ToString(), StringTable.GetString(1522928303), _objRootNode);
						}
						if (_objRootNode.Metadata.ContainsKey(StringTable.GetString(1522928310)))
						{
							this.unitConverter.ParseLength(_objRootNode.Metadata[StringTable.GetString(1522928310)].ToString(), StringTable.GetString(1522928310), _objRootNode);
						}
					}
				}
				// Runs for each node of this type reached, including nested ones, now using the
				// resolved page size.
				this.UpdateLayouts(_objRootNode, _objPageSize);
			}
			bool flag = false;
			for (int num = 0; num < _objRootNode.GetChildren().Count; num++)
			{
				flag = false;
				ConfigNode childNode = _objRootNode.GetChildren()[num];
				// Two node types and hidden nodes are skipped together with their whole subtree.
				if (!(childNode.GetName() == StringTable.GetString(1522945700)) && !(childNode.GetName() == StringTable.GetString(1522868232)) && !childNode.Layout.IsHidden)
				{
					// Expands a reference to a registered element. The target is cloned, the two
					// alternate keys are filled, and the reference's X and Y are folded into its
					// transform as a translation. The reference's properties are then copied onto
					// the clone where missing, with two keys replacing the clone's own. The clone
					// is drawn through a wrapper keyed 0 under a new canvas that carries the
					// reference's transform.
					if (childNode.GetName() == StringTable.GetString(1522561300) && this.pathConverter.GetPainter().GetElements().ContainsKey(childNode.Layout.Reference))
					{
						string key = childNode.Layout.Reference;
						ConfigNode referencedNode = (ConfigNode)this.pathConverter.GetPainter().GetElements()[key].Clone();
						if (childNode.Properties.ContainsKey(StringTable.GetString(1522934845)) && !childNode.Properties.ContainsKey(StringTable.GetString(1522559551)))
						{
							childNode.Properties.Add(StringTable.GetString(1522559551), childNode.Properties[StringTable.GetString(1522934845)].ToString());
						}
						if (childNode.Properties.ContainsKey(StringTable.GetString(1522935915)) && !childNode.Properties.ContainsKey(StringTable.GetString(1522559510)))
						{
							childNode.Properties.Add(StringTable.GetString(1522559510), childNode.Properties[StringTable.GetString(1522935915)].ToString());
						}
						if (childNode.Layout.X != 0f || childNode.Layout.Y != 0f)
						{
							if (childNode.Layout.Transform == null)
							{
								childNode.Layout.Transform = new Transform2D();
							}
							childNode.Layout.Transform.Translate(childNode.Layout.X, childNode.Layout.Y);
						}
						foreach (System.Collections.Generic.KeyValuePair<string, string> current in childNode.Properties)
						{
							string text4 = current.Key.ToString();
							if (!(text4 == StringTable.GetString(1523047070)) && !(text4 == StringTable.GetString(1523047046)) && !(text4 == StringTable.GetString(1522931532)))
							{
								if (text4 == StringTable.GetString(1522926272) && referencedNode.Properties.ContainsKey(text4))
								{
									referencedNode.Properties.Remove(text4);
								}
								if (text4 == StringTable.GetString(1522690880) && referencedNode.Properties.ContainsKey(text4))
								{
									referencedNode.Properties.Remove(text4);
								}
								if (!referencedNode.Properties.ContainsKey(text4))
								{
									referencedNode.Properties.Add(text4, current.Value.ToString());
								}
							}
						}
						// Tells RenderNode that a reference was expanded for this child. It is
						// reset for each child at the top of the loop.
						flag = true;
						Aspose.Rendering.GarmenixCanvas garmenixCanvas = new Aspose.Rendering.GarmenixCanvas();
						garmenixCanvas.SetTransform(childNode.Layout.Transform);
						_objParentGraphics.Add(garmenixCanvas);
						ConfigNode wrapperNode = new ConfigNode();
						wrapperNode.GetChildren().Add(0, referencedNode);
						this.RenderChildren(wrapperNode, garmenixCanvas, _objBoxSize, ref _objPageSize, renderer);
						Log2.Write(StringTable.GetString(1522558160), LogLevel.Debug);
					}
					// This type is skipped with its subtree when its reference resolves.
					if (childNode.GetName() == StringTable.GetString(1522558937) && this.pathConverter.GetPainter().GetElements().ContainsKey(childNode.Layout.Reference))
					{
						continue;
					}
					// Definition nodes are registered under their layout id and are not drawn, and
					// their children are not walked.
					if (childNode.GetName() == StringTable.GetString(1522558067) || childNode.GetName() == StringTable.GetString(1522558067).ToLower())
					{
						Log2.Write(StringTable.GetString(1522558914), LogLevel.Debug);
						this.pathConverter.GetDefinitions().Add(childNode.Layout.Id, childNode);
					}
					else if (childNode.GetName() != StringTable.GetString(1522717788) && childNode.GetName() != StringTable.GetString(1522561300))
					{
						// The current parent is saved so it can be restored once this child's
						// subtree is done. Without the restore, later siblings would be drawn into
						// this child's canvas.
						Aspose.Rendering.GarmenixCanvas garmenixCanvas2 = _objParentGraphics;
						// A group with a clip property gets a new canvas clipped by a path built
						// at page size, with its transform and visibility applied. Its children
						// are drawn inside it.
						if (childNode.Properties.ContainsKey(StringTable.GetString(1522561450)) && childNode.GetName() == StringTable.GetString(1523046918))
						{
							Log2.Write(StringTable.GetString(1522558904), LogLevel.Debug);
							Aspose.Rendering.GarmenixCanvas garmenixCanvas3 = new Aspose.Rendering.GarmenixCanvas();
							Aspose.Rendering.GarmenixPath garmenixPath = this.pathConverter.BuildClipPath(_objPageSize, childNode);
							garmenixCanvas3.SetClip(garmenixPath);
							_objParentGraphics.Add(garmenixCanvas3);
							garmenixCanvas3.SetTransform(childNode.Layout.Transform);
							EnumNameMap.ApplyVisibility(garmenixCanvas3, childNode);
							_objParentGraphics = garmenixCanvas3;
						}
						else if (childNode.GetName() == StringTable.GetString(1523046918))
						{
							Aspose.Rendering.GarmenixCanvas garmenixCanvas4 = new Aspose.Rendering.GarmenixCanvas();
							EnumNameMap.ApplyVisibility(garmenixCanvas4, childNode);
							// Invisible groups are skipped with their subtree. The parent has not
							// been replaced yet, so skipping the restore is harmless.
							if (!garmenixCanvas4.IsVisible())
							{
								continue;
							}
							garmenixCanvas4.SetTransform(childNode.Layout.Transform);
							if (childNode.Properties.ContainsKey(StringTable.GetString(1522690803)))
							{
								string key2 = PathConverter4.ExtractReferenceId(childNode.Properties[StringTable.GetString(1522690803)]);
								// The filter is read through the renderer argument, so that
								// argument must be a PageRenderer3. Any other type throws and ends
								// this level.
								System.Collections.Generic.Dictionary<string, FilterGraph> filters = ((PageRenderer3)renderer).resourceImages;
								if (filters.ContainsKey(key2))
								{
									garmenixCanvas4.SetFilter(filters[key2]);
								}
							}
							_objParentGraphics.Add(garmenixCanvas4);
							_objParentGraphics = garmenixCanvas4;
						}
						else if (childNode.GetName() == StringTable.GetString(1522868230))
						{
							// A nested node of this type gets its own canvas translated by its X
							// and Y. A new identity transform is created first when none is set.
							if (this.renderingRequested)
							{
								Aspose.Rendering.GarmenixCanvas garmenixCanvas5 = new Aspose.Rendering.GarmenixCanvas();
								garmenixCanvas5.SetTransform(childNode.Layout.Transform);
								if (garmenixCanvas5.GetTransform() == null)
								{
									garmenixCanvas5.SetTransform(new Transform2D());
								}
								garmenixCanvas5.GetTransform().Translate(childNode.Layout.X, childNode.Layout.Y);

								_objParentGraphics.Add(garmenixCanvas5);
								_objParentGraphics = garmenixCanvas5;
							}
						}
						else if (childNode.GetName() == StringTable.GetString(1522563048) && _objRootNode.GetName() == StringTable.GetString(1522939665) && _objRootNode.Properties.TryGetValue(StringTable.GetString(1522926272), out text2))
						{
							if (childNode.Properties.ContainsKey(StringTable.GetString(1522926272)))
							{
								childNode.Properties[StringTable.GetString(1522926272)] = text2;
							}
							else
							{
								childNode.Properties.Add(StringTable.GetString(1522926272), _objRootNode.Properties[StringTable.GetString(1522926272)]);
							}
						}
						// The node draws itself first, then its children go into the same canvas,
						// which may be the new one created above.
						this.RenderNode(childNode, _objParentGraphics, _objPageSize, flag, true, renderer);
						this.RenderChildren(childNode, _objParentGraphics, _objBoxSize, ref _objPageSize, renderer);
						_objParentGraphics = garmenixCanvas2;
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522558889) + ex.Message, LogLevel.Debug);
		}
		Log2.Write(StringTable.GetString(1522558856), LogLevel.Debug);
	}

	/// <summary>
	/// Reads two properties. A value not ending in the suffix keeps only its last two characters,
	/// is prefixed with a fixed string and parsed as a length. Infinity marks a value that is
	/// absent or skipped. Both finite, say 5 and 8, gives 8; only one finite gives that one;
	/// neither gives infinity. A value shorter than two characters makes Substring throw.
	/// </summary>
	private float GetMaxLength(System.Collections.Hashtable _objLength)
	{
		object obj = _objLength[StringTable.GetString(1522934845)];
		object obj2 = _objLength[StringTable.GetString(1522935915)];
		float result = System.Single.PositiveInfinity;
		float a = System.Single.PositiveInfinity;
		if (obj != null)
		{
			string text = obj.ToString();
			if (!text.EndsWith(StringTable.GetString(1522929370)))
			{
				text = text.Substring(text.Length - 2);
				result = this.unitConverter.ParseLength(StringTable.GetString(1522928618) + text, string.Empty, null);
			}
		}
		if (obj2 != null)
		{
			string text2 = obj2.ToString();
			if (!text2.EndsWith(StringTable.GetString(1522929370)))
			{
				text2 = text2.Substring(text2.Length - 2);
				a = this.unitConverter.ParseLength(StringTable.GetString(1522928618) + text2, string.Empty, null);
			}
		}
		if (result != System.Single.PositiveInfinity && a != System.Single.PositiveInfinity)
		{
			result = System.Math.Max(result, a);
		}else if (a != System.Single.PositiveInfinity)
		{
			result = a;
		}
		return result;
	}

	/// <summary>
	/// A node with no property 1522717788 is shown. Otherwise, an entry whose key matches and whose
	/// value contains none of three substrings hides the node. An entry with no value counts as an
	/// empty value, so it also hides the node. An entry made only of separators throws, and
	/// RenderNode catches that, so the node is not drawn.
	/// </summary>
	private bool IsDisplayed(ConfigNode _objRootNode)
	{
		if (!_objRootNode.Properties.ContainsKey(StringTable.GetString(1522717788)))
		{
			return true;
		}
		string[] array = _objRootNode.Properties[StringTable.GetString(1522717788)].ToString().Split(new string[]
		{
			StringTable.GetString(1522883709)
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			string[] array2 = text.Split(new string[]
			{
				StringTable.GetString(1522931419)
			}, StringSplitOptions.RemoveEmptyEntries);
			string text2 = array2[0].Trim();
			string text3 = string.Empty;
			if (array2.Length > 1)
			{
				text3 = array2[1].Trim();
			}
			if (text2 == StringTable.GetString(1522558575) && !text3.Contains(StringTable.GetString(1522927336)) && !text3.Contains(StringTable.GetString(1522939219)) && !text3.Contains(StringTable.GetString(1522939190)))
			{
				Log2.Write(StringTable.GetString(1522558547), LogLevel.Debug);
				return false;
			}
		}
		Log2.Write(StringTable.GetString(1522558522), LogLevel.Debug);
		return true;
	}

	/// <summary>
	/// Draws one node by type, choosing the branch by name length and first character and then
	/// confirming the full name. Unmatched names draw nothing. Exceptions are logged and swallowed,
	/// so one failing node does not stop the caller's loop.
	/// </summary>
	internal void RenderNode(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.SizeF _szPageSize, bool _blnShapeInGroupWithTransformedCoordinates, bool _blnAllowFootersAndHeaders, IRenderer2 renderer)
	{
		Log2.Write(StringTable.GetString(1522558466) + _objRootNode.GetName(), LogLevel.Debug);
		try
		{
			// Registers the node under its id before the visibility check, so hidden nodes can
			// still be referenced. An id already present keeps its first node.
			if (!string.IsNullOrEmpty(_objRootNode.Layout.Id))
			{
				string id = _objRootNode.Layout.Id;
				Log2.Write(StringTable.GetString(1522558693) + id, LogLevel.Debug);
				if (!this.pathConverter.GetPainter().GetElements().ContainsKey(id))
				{
					this.pathConverter.GetPainter().GetElements().Add(id, _objRootNode);
				}
			}
			if (!this.IsDisplayed(_objRootNode))
			{
				return;
			}
			string text = _objRootNode.GetName();
			if (text != null)
			{
				int length = text.Length;
				switch (length)
				{
					case 1:
						if (text == StringTable.GetString(1523046966))
						{
							Log2.Write(StringTable.GetString(1522558593), LogLevel.Debug);
							this.TraceNode(_objRootNode, renderer);
						}
						break;
					case 3:
						if (text == StringTable.GetString(1522561300))
						{
							Log2.Write(StringTable.GetString(1522557136), LogLevel.Debug);
							this.RenderReference(_objRootNode, _objParentGraphics, _szPageSize, true, renderer);
						}
						break;
					case 4:
						switch (text[0])
						{
							case 'l':
								if (text == StringTable.GetString(1522558643))
								{
									Log2.Write(StringTable.GetString(1522557214), LogLevel.Debug);
									this.pathConverter.RenderLineSegments(_objRootNode, _objParentGraphics, _szPageSize, renderer);
								}
								break;
							case 'p':
								if (text == StringTable.GetString(1522563048))
								{
									Log2.Write(StringTable.GetString(1522557403), LogLevel.Debug);
									this.pathConverter.RenderElement(_objRootNode, _objParentGraphics, _szPageSize, renderer);
								}
								break;
							case 'r':
								if (text == StringTable.GetString(1522948059))
								{
									Log2.Write(StringTable.GetString(1522557049), LogLevel.Debug);
									// This shape's default value is replaced before drawing when
									// it equals one specific string.
									System.Collections.Generic.Dictionary<string, string> defaults = _objRootNode.Defaults;
									if (defaults.TryGetValue(StringTable.GetString(1522562977), out var text2) && text2 == StringTable.GetString(1522664319))
									{
										defaults.Remove(StringTable.GetString(1522562977));
										defaults.Add(StringTable.GetString(1522562977), StringTable.GetString(1522928618));
									}
									this.pathConverter.RenderPolygon(_objRootNode, _objParentGraphics, _szPageSize, _blnAllowFootersAndHeaders, renderer);
								}
								break;
							case 't':
								if (text == StringTable.GetString(1522925589))
								{
									Log2.Write(StringTable.GetString(1522556988), LogLevel.Debug);
									// Resets the shared text renderer's advance, so state from a
									// previous text node does not carry into this one.
									this.textRenderer.SetAdvance(0f);
									this.textRenderer.InitializeLayout(_objRootNode, _szPageSize);
								}
								break;
						}
						break;
					case 5:
						switch (text[0])
						{
							case 'i':
								if (text == StringTable.GetString(1522905925))
								{
									Log2.Write(StringTable.GetString(1522557240), LogLevel.Debug);
									this.RenderImage(_objRootNode, _objParentGraphics, _szPageSize);
								}
								break;
							case 't':
								if (text == StringTable.GetString(1522558671))
								{
									Log2.Write(StringTable.GetString(1522556947), LogLevel.Debug);
									this.textRenderer.RenderPositionedNode(_objRootNode, _objParentGraphics, _szPageSize, renderer);
								}
								break;
						}
						break;
					case 6:
						switch (text[0])
						{
							case 'c':
								if (text == StringTable.GetString(1522940135))
								{
									Log2.Write(StringTable.GetString(1522557307), LogLevel.Debug);
									this.pathConverter.RenderRectangle(_objRootNode, _objParentGraphics, _szPageSize, _blnShapeInGroupWithTransformedCoordinates, renderer);
								}
								break;
							case 'f':
								if (text == StringTable.GetString(1522690803))
								{
									// Registered here with the real page size, unlike the empty
									// size used in CollectDefinitions. The same id can therefore
									// be registered at both times.
									FilterConverter.RegisterFilterEffect(_objRootNode, this.resourceImages, this.pathConverter, _szPageSize);
								}
								break;
							case 's':
								if (text == StringTable.GetString(1522698908))
								{
									Log2.Write(StringTable.GetString(1522557108), LogLevel.Debug);
									// Draws each direct child through RenderNode, passing both
									// flags along unchanged.
									foreach (System.Collections.Generic.KeyValuePair<int, ConfigNode> current in _objRootNode.GetChildren())
									{
										this.RenderNode(current.Value, _objParentGraphics, _szPageSize, _blnShapeInGroupWithTransformedCoordinates, _blnAllowFootersAndHeaders, renderer);
									}
								}
								break;
						}
						break;
					case 7:
						switch (text[0])
						{
							case 'e':
								if (text == StringTable.GetString(1522704386))
								{
									Log2.Write(StringTable.GetString(1522557272), LogLevel.Debug);
									this.pathConverter.RenderLine(_objRootNode, _objParentGraphics, _szPageSize, renderer);
								}
								break;
							case 'p':
								if (text == StringTable.GetString(1522563037))
								{
									Log2.Write(StringTable.GetString(1522557374), LogLevel.Debug);
									this.pathConverter.RenderEllipse(_objRootNode, _objParentGraphics, _szPageSize, true, renderer);
								}
								break;
							case 'r':
								if (text == StringTable.GetString(1522558681))
								{
									Log2.Write(StringTable.GetString(1522557020), LogLevel.Debug);
									// A run is drawn only under one of three parent types, and the
									// call depends on which. A node without a parent throws, and
									// the catch below handles it.
									if (_objRootNode.GetParentNode().GetName() == StringTable.GetString(1522925589) || _objRootNode.GetParentNode().GetName() == StringTable.GetString(1522558608))
									{
										this.textRenderer.RenderNode(_objRootNode, _objParentGraphics, _szPageSize, renderer);
									}
									if (_objRootNode.GetParentNode().GetName() == StringTable.GetString(1522558671))
									{
										this.textRenderer.RenderPositionedNode(_objRootNode, _objParentGraphics, _szPageSize, renderer);
									}
								}
								break;
						}
						break;
					case 8:
						switch (text[0])
						{
							case 'a':
								if (text == StringTable.GetString(1522558608))
								{
									Log2.Write(StringTable.GetString(1522557169), LogLevel.Debug);
									this.textRenderer.RenderMappedGlyph(_objRootNode, _objParentGraphics, _szPageSize, renderer);
								}
								break;
							case 'p':
								if (text == StringTable.GetString(1522561074))
								{
									Log2.Write(StringTable.GetString(1522557342), LogLevel.Debug);
									this.pathConverter.RenderEllipse(_objRootNode, _objParentGraphics, _szPageSize, false, renderer);
								}
								break;
						}
						break;
					case 13:
						if (text == StringTable.GetString(1522558628))
						{
							Log2.Write(StringTable.GetString(1522557437), LogLevel.Debug);
							this.ProcessMetadata(_objRootNode);
						}
						break;
				}
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522557077) + ex.Message, LogLevel.Debug);
		}
		Log2.Write(StringTable.GetString(1522557070), LogLevel.Debug);
	}

	/// <summary>
	/// Copies only the listed keys that the source has and the target lacks. The target's own
	/// values are kept.
	/// </summary>
	private void CopyAttributes(ConfigNode _objInitialNode, ConfigNode _objNewNode, string[] _sttrlistKeysCopy)
	{
		string[] array = _sttrlistKeysCopy;
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			if (_objInitialNode.Properties.ContainsKey(text))
			{
				if (!_objNewNode.Properties.ContainsKey(text))
				{
					_objNewNode.Properties.Add(text, _objInitialNode.Properties[text]);
				}
			}
		}
		Log2.Write(StringTable.GetString(1522557799), LogLevel.Debug);
	}

	/// <summary>
	/// Runs two passes over the children so a pair can name an item that appears after it. The
	/// first pass registers every child that has an id, with later duplicates replacing earlier
	/// ones. Children of one type also take four properties from the list. The second pass draws
	/// the pairs.
	/// </summary>
	private void RenderImageList(ConfigNode _objTList, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.SizeF _szPageSize)
	{
		for (int i = 0; i < _objTList.GetChildren().Count; i++)
		{
			ConfigNode item = _objTList.GetChildren()[i];
			if (item.Properties.ContainsKey(StringTable.GetString(1522559217)))
			{
				if (item.GetName() == StringTable.GetString(1522560787))
				{
					this.CopyAttributes(_objTList, item, new string[]
					{
						StringTable.GetString(1523047070),
						StringTable.GetString(1523047046),
						StringTable.GetString(1522934845),
						StringTable.GetString(1522935915)
					});
				}
				this.nodesById[item.Properties[StringTable.GetString(1522559217)]] = item;
			}
		}
		for (int j = 0; j < _objTList.GetChildren().Count; j++)
		{
			ConfigNode item2 = _objTList.GetChildren()[j];
			string text = item2.GetName();
			if (text == StringTable.GetString(1522560831))
			{
				this.RenderImagePair(item2, _objParentGraphics, _szPageSize);
			}
		}
		Log2.Write(StringTable.GetString(1522557767), LogLevel.Debug);
	}

	/// <summary>
	/// Draws up to two images named by two properties. A third property on the pair, when present,
	/// is written onto the shared registered items before each is drawn. Starting from a counter of
	/// 0, the first image moves it to 1, and the second gets level 1 and moves it to 2.
	/// </summary>
	private void RenderImagePair(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.SizeF _szPageSize)
	{
		if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522925894)))
		{
			if (this.nodesById.ContainsKey(_objRootNode.Properties[StringTable.GetString(1522925894)]))
			{
				ConfigNode first = this.nodesById[_objRootNode.Properties[StringTable.GetString(1522925894)].ToString()];
				if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522711737)))
				{
					first.Properties[StringTable.GetString(1522711737)] = _objRootNode.Properties[StringTable.GetString(1522711737)].ToString();
				}
				this.imageCounter++;
				this.RenderImage(first, _objParentGraphics, _szPageSize);
			}
		}
		if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522560708)))
		{
			if (this.nodesById.ContainsKey(_objRootNode.Properties[StringTable.GetString(1522560708)]))
			{
				ConfigNode second = this.nodesById[_objRootNode.Properties[StringTable.GetString(1522560708)].ToString()];
				if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522711737)))
				{
					second.Properties[StringTable.GetString(1522711737)] = _objRootNode.Properties[StringTable.GetString(1522711737)].ToString();
				}
				second.SetLevel(this.imageCounter);
				this.imageCounter++;
				this.RenderImage(second, _objParentGraphics, _szPageSize);
			}
		}
		Log2.Write(StringTable.GetString(1522557758), LogLevel.Debug);
	}

	/// <summary>
	/// The key is the reference value with every occurrence of the marker removed, not just the
	/// leading one. When the node also has a filter-type property, the id in it must be a
	/// registered element. If it is missing, the lookup throws and is logged here.
	/// </summary>
	internal void RenderReference(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objHCanvas, System.Drawing.SizeF _szPageSize, bool _blnAllowFootersAndHeaders, IRenderer2 renderer)
	{
		try
		{
			string key = string.Empty;
			if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522718211)))
			{
				key = _objRootNode.Properties[StringTable.GetString(1522718211)].ToString().Replace(StringTable.GetString(1522945851), string.Empty);
			}
			if (this.pathConverter.GetPainter().GetElements().ContainsKey(key))
			{
				ConfigNode objRootNode = this.pathConverter.GetPainter().GetElements()[key];
				// The resolved element is drawn without the group-coordinates flag.
				this.RenderNode(objRootNode, _objHCanvas, _szPageSize, false, true, renderer);
			}
			if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522690803)))
			{
				string key2 = PathConverter4.ExtractReferenceId(_objRootNode.Properties[StringTable.GetString(1522690803)].ToString());
				this.RenderImageList(this.pathConverter.GetPainter().GetElements()[key2], _objHCanvas, _szPageSize);
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522557718) + ex.Message, LogLevel.Debug);
		}
		Log2.Write(StringTable.GetString(1522557758), LogLevel.Debug);
	}

	internal void TraceNode(ConfigNode _objRootNode, IRenderer2 _objRenderer)
	{
		Log2.Write(StringTable.GetString(1522557706), LogLevel.Debug);
	}

	/// <summary>
	/// Resolves the image path, loads its bytes through the resource loader, and adds one canvas
	/// holding a raster image node to the parent. Empty data adds nothing. Failures are logged and
	/// the page continues without the image.
	/// </summary>
	internal void RenderImage(ConfigNode _objRootNode, Aspose.Rendering.GarmenixCanvas _objParentGraphics, System.Drawing.SizeF _szPageSize)
	{
		try
		{
			string text = _objRootNode.Layout.Reference;
			float x = _objRootNode.Layout.X;
			float y = _objRootNode.Layout.Y;
			float width = _objRootNode.Layout.Width;
			float height = _objRootNode.Layout.Height;
			byte[] array = new byte[0];

			// A path that is not an existing file and lacks the marker is tried relative to the
			// document's directory. The first two characters are removed when it starts with one
			// of three prefixes. The combined path is used only if that file exists, and otherwise
			// the original text goes to the loader.
			if (!text.Contains(StringTable.GetString(1522557928)) && !System.IO.File.Exists(text))
			{
				string @string = text;
				string b = StringTable.GetString(1522932884);
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				if (@string.StartsWith(b + directorySeparatorChar.ToString()) || text.StartsWith(StringTable.GetString(1522557914)) || text.StartsWith(StringTable.GetString(1522557901)))
				{
					text = text.Substring(2);
				}
				string text2 = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.documentPath ?? string.Empty) ?? string.Empty, text);
				if (System.IO.File.Exists(text2))
				{
					text = text2;
				}
			}
			FileLoaderBase loader = this.resourceLoader;
			StringEventArgs request = new NamedEntry(text);
			array = loader.CreateElement(this, request).GetData();
			if (array.Length != 0)
			{
				Aspose.Rendering.GarmenixCanvas garmenixCanvas = new Aspose.Rendering.GarmenixCanvas();
				garmenixCanvas.SetTransform(_objRootNode.Layout.Transform);
				float num = 0f;
				float num2 = 0f;
				// Both dimensions stay at zero when the bytes cannot be decoded.
				bool hasSize = TryGetImageSize(array, ref num, ref num2);
				System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(x, y, width, height);
				string imageAlignment = _objRootNode.Properties.ContainsKey(StringTable.GetString(1522558730)) ? _objRootNode.Properties[StringTable.GetString(1522558730)] : StringTable.GetString(1522539164);
				if (hasSize)
				{
					// When the pixel size is known, the layout rectangle is fitted to the image's
					// aspect ratio using the alignment, and the alignment tag is cleared.
					// Otherwise the alignment is stored on the node as its tag.
					rectangleF = TransformParser.ComputeAspectFitMatrix(num, num2, rectangleF, imageAlignment).TransformRectangle(rectangleF);
					imageAlignment = string.Empty;
				}
				// The image node receives a stream over the loaded bytes, and this method does not
				// dispose it.
				RasterImageNode imageNode = new RasterImageNode(rectangleF.Location, rectangleF.Size, new System.IO.MemoryStream(array));
				imageNode.SetTag(imageAlignment);
				garmenixCanvas.Add(imageNode);
				EnumNameMap.ApplyVisibility(garmenixCanvas, _objRootNode);
				_objParentGraphics.Add(garmenixCanvas);
				Log2.Write(string.Format(StringTable.GetString(1522557876), rectangleF), LogLevel.Debug);
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522557852) + ex.Message, LogLevel.Debug);
		}
	}

	/// <summary>
	/// Reads pixel dimensions by decoding the bytes as a bitmap. Any failure returns false and
	/// leaves width and height unchanged.
	/// </summary>
	private static bool TryGetImageSize(byte[] _arrayImageBytes, ref float width, ref float height)
	{
		try
		{
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(new System.IO.MemoryStream(_arrayImageBytes)))
			{
				width = (float)bitmap.Width;
				height = (float)bitmap.Height;
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	internal void ProcessMetadata(ConfigNode _objRootNode)
	{
		try
		{
			if (_objRootNode.Properties.ContainsKey(StringTable.GetString(1522557552)))
			{
				string text = _objRootNode.Properties[StringTable.GetString(1522557552)].ToString();
			}
		}
		catch (System.Exception ex)
		{
			ErrorLogger2.Log(ex);
			Log2.Write(StringTable.GetString(1522557547) + ex.Message, LogLevel.Debug);
		}
		Log2.Write(StringTable.GetString(1522557493), LogLevel.Debug);
	}

	/// <summary>
	/// Releases only the font factory. No other member is released here.
	/// </summary>
	public void Dispose()
	{
		this.fontFactory.Release();
		Log2.Write(StringTable.GetString(1522557483), LogLevel.Debug);
	}
}
