/*
 * Reads typed values out of a tree of ConfigNode scopes built by paired PushScope and PopScope
 * calls. When a scope that has an owner is popped, the owner builds a NodeBase5 from this reader,
 * and that value is filed under the scope's name in the parent or, at the root, kept as the
 * pending value; a scope without an owner becomes a plain child of its parent. The TryGet methods
 * resolve names against the current scope, or against the active RenderScope's context when there
 * is one. The compound readers enter a named child through a new RenderScope and read its fields
 * by keys fetched from ResourceStrings2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class ScopedValueReader : EntityRegistryBase
{
	public ScopedValueReader()
	{
	}
	/// <summary>
	/// The new node becomes both the current scope and the top of the stack, so the two stay the
	/// same object until PopScope runs. This overload also stores userPosition in the node.
	/// </summary>
	public void PushScope(string elementName, NamedItemRegistry elementVectors, TiffTagWriter2 userPosition)
	{
		this.currentScope = new ConfigNode(elementName, userPosition, elementVectors);
		this.scopeStack.Push(this.currentScope);
	}

	public void PushScope(string elementName, NamedItemRegistry elementVectors)
	{
		this.currentScope = new ConfigNode(elementName, elementVectors);
		this.scopeStack.Push(this.currentScope);
	}
	public void PopScope()
	{
		// The parent is read only after Pop, so it is the scope below the one being closed.
		// Closing the outermost scope leaves it null, and Pop on an empty stack throws
		// InvalidOperationException.
		ConfigNode parent = null;
		this.scopeStack.Pop();
		if (this.scopeStack.Count != 0)
		{
			parent = this.scopeStack.Peek();
		}
		if (this.currentScope.HasOwner())
		{
			// The owner reads while currentScope still points at the closing scope, so its TryGet
			// calls made outside any RenderScope see this scope's stored values.
			NodeBase5 array = this.currentScope.GetOwner().ReadFrom(this);
			if (this.currentScope.HasNamedValues())
			{
				// Named values collected in the scope are appended as children only when the built
				// value is a ContainerElement; otherwise they are dropped.
				ContainerElement jsonArray = array as ContainerElement;
				if (jsonArray != null)
				{
					var values = this.currentScope.EnumerateValues();
					foreach (NodeBase5 json in values)
					{
						jsonArray.AddChild(json);
					}
				}
			}

			if (parent != null)
			{
				parent.AddNamedValue(this.currentScope.GetName(), array);
			}
			else
			{
				// The value built for the root has no parent to go to, so it is kept for
				// GetPendingValue.
				this.pendingValue = array;
			}
		}
		else if (parent != null)
		{
			parent.AddChild(this.currentScope);
		}
		// After the root closes, currentScope is null, and reads made outside a RenderScope need a
		// newly opened scope from then on.
		this.currentScope = parent;
	}
	public void RemoveEntry(string text)
	{
		// Stores the text as the current scope's value, which TryGetName and CurrentName later
		// return; with no open scope the text is dropped.
		if (this.currentScope != null)
		{
			this.currentScope.SetValue(text);
		}
	}
	public NodeBase5 GetPendingValue()
	{
		return this.pendingValue;
	}
	public bool TryGetFloat(string elementName, out float element)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			// The return value reflects only whether the text is present: text that is present but
			// not a number makes float.Parse throw instead of returning false. The other numeric
			// and bool readers behave the same way.
			element = float.Parse(text, Culture);
			return true;
		}
		element = 0f;
		return false;
	}
	public bool TryGetDouble(string elementName, out double element)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			element = double.Parse(text, Culture);
			return true;
		}
		element = 0.0;
		return false;
	}
	public bool TryGetInt(string elementName, out int element)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			element = int.Parse(text, Culture);
			return true;
		}
		element = 0;
		return false;
	}
	public bool TryGetBool(string elementName, out bool element)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			element = bool.Parse(text);
			return true;
		}
		element = false;
		return false;
	}
	/// <summary>
	/// The runtime type of the incoming element chooses which enum is parsed, so the caller must
	/// pass a non-null seed such as CursorMode.NoJump. On a miss the element is left unchanged and
	/// serves as the default.
	/// </summary>
	public bool TryGetEnum(string elementName, ref System.Enum element)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			element = EnumRegistry.ParseEnum(element.GetType(), text);
			return true;
		}
		return false;
	}
	public bool TryGetFloatArray(string elementName, out float[] elements)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			// Values are split on single spaces, so "1 2.5 3" gives three floats; doubled spaces
			// or an empty value produce empty pieces that float.Parse rejects.
			string[] array = text.Split(new char[]
			{
				' '
			});
			elements = new float[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				elements[i] = float.Parse(array[i], Culture);
			}
			return true;
		}
		elements = null;
		return false;
	}
	public bool TryGetTransform(string elementName, out Transform2 box6)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			string[] array = text.Split(new char[]
			{
				' '
			});
			// Only the first six space-separated numbers are used, each parsed as a float and
			// widened to double; fewer than six makes the array index throw
			// IndexOutOfRangeException.
			box6 = new Transform2((double)float.Parse(array[0], Culture), (double)float.Parse(array[1], Culture), (double)float.Parse(array[2], Culture), (double)float.Parse(array[3], Culture), (double)float.Parse(array[4], Culture), (double)float.Parse(array[5], Culture));
			return true;
		}
		box6 = null;
		return false;
	}
	public bool TryGetNodeRef(string elementName, out ArgbColor3 madeWith)
	{
		string text;
		if (this.TryGetString(elementName, out text))
		{
			// The first character is skipped and the rest is parsed by TextConversion.ParseHexInt
			// into the int passed to ArgbColor3.
			int num = TextConversion.ParseHexInt(text.Substring(1));
			madeWith = new ArgbColor3(num);
			return true;
		}
		madeWith = null;
		return false;
	}
	public bool TryGetString(string name, out string text)
	{
		// Without an active RenderScope the lookup uses the current scope's store. With one it
		// uses the RenderScope's context, where a null lookup result counts as missing.
		if (RenderScope.GetCurrent() == null)
		{
			if (this.currentScope.GetStore().ContainsKey(name))
			{
				text = this.currentScope.GetStore().FindName(name);
				return true;
			}
		}
		else
		{
			ConfigNode tag = RenderScope.GetCurrent().GetContext();
			if (tag.HasStoreValues())
			{
				text = tag.LookupValue(name);
				return text != null;
			}
		}
		text = null;
		return false;
	}
	public bool TryGetName(string tag, out string text)
	{
		ConfigNode tag2;
		if (this.TryFindScope(tag, out tag2))
		{
			// A child with no text still counts as found and yields an empty string rather than
			// null.
			string text2 = tag2.GetValue();
			if (text2 == null)
			{
				text2 = string.Empty;
			}
			text = text2;
			return true;
		}
		text = null;
		return false;
	}
	public string CurrentName()
	{
		// Requires an active RenderScope and returns its context's text, which may be null.
		return RenderScope.GetCurrent().GetContext().GetValue();
	}
	public bool TryGetPoint(string elementName, out Offset2D vector2)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			// The temporary RenderScope makes the child the context for ReadPoint. It is disposed
			// when the using block exits, including through the return inside it.
			using (new RenderScope(tag))
			{
				result = this.ReadPoint(out vector2);
				return result;
			}
		}
		// A missing child gives IntPoint.cemb converted to Offset2D, while a child that lacks a
		// coordinate gives ReadPoint's Offset2D.cucy.
		vector2 = (Offset2D)IntPoint.cemb;
		result = false;
		return result;
	}
	public bool TryGetSize(string elementName, out FloatPoint size)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				result = this.ReadSize(out size);
				return result;
			}
		}
		size = FloatPoint.ancv;
		result = false;
		return result;
	}
	public bool ReadPoint(out Offset2D vector2)
	{
		float num;
		// Reads from whatever scope is current. Both coordinates must be present, and a missing
		// first coordinate skips the second lookup.
		if (this.TryGetFloat(ResourceStrings2.GetString(-923316904), out num))
		{
			float num2;
			if (this.TryGetFloat(ResourceStrings2.GetString(-923454721), out num2))
			{
				vector2 = new Offset2D(num, num2);
				return true;
			}
		}
		vector2 = Offset2D.cucy;
		return false;
	}
	public bool ReadSize(out FloatPoint size)
	{
		float num;
		if (this.TryGetFloat(ResourceStrings2.GetString(-923311213), out num))
		{
			float num2;
			if (this.TryGetFloat(ResourceStrings2.GetString(-923311257), out num2))
			{
				size = new FloatPoint(num, num2);
				return true;
			}
		}
		size = FloatPoint.ancv;
		return false;
	}
	public bool TryGetRect(string elementName, out FloatRect bounds)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				float x;
				float y;
				float width;
				float height;
				// Uses ReadPoint's two keys and then ReadSize's two. The && chain stops at the
				// first missing value, and any miss returns FloatRect.Empty.
				if (this.TryGetFloat(ResourceStrings2.GetString(-923316904), out x) && this.TryGetFloat(ResourceStrings2.GetString(-923454721), out y) && this.TryGetFloat(ResourceStrings2.GetString(-923311213), out width) && this.TryGetFloat(ResourceStrings2.GetString(-923311257), out height))
				{
					bounds = new FloatRect(x, y, width, height);
					result = true;
					return result;
				}
			}
		}
		bounds = FloatRect.Empty;
		result = false;
		return result;
	}
	public bool TryGetBorder(string elementName, out LinkTarget brush)
	{
		brush = null;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				FloatRect bounds;
				// A border needs a rectangle child; without one the method returns false and brush
				// stays null.
				if (!this.TryGetRect(ResourceStrings2.GetString(-922775312), out bounds))
				{
					return false;
				}
				System.Enum @enum = CursorMode.NoJump;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775345), ref @enum))
				{
					int num;
					// The target kind is chosen in order: an integer value first, then a string,
					// and the parsed CursorMode itself only when neither exists. A missing
					// CursorMode value returns false even when the rectangle was read.
					if (this.TryGetInt(ResourceStrings2.GetString(-923307356), out num))
					{
						brush = new LinkTarget(bounds, num);
						return true;
					}
					string text;
					if (this.TryGetString(ResourceStrings2.GetString(-923390581), out text))
					{
						brush = new LinkTarget(bounds, text);
						return true;
					}
					brush = new LinkTarget(bounds, (CursorMode)@enum);
					return true;
				}
			}
		}
		return false;
	}
	public bool TryGetDoubleRect(string elementName, out Margins4 coords)
	{
		bool result;
		coords = null;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				double x;
				double y;
				double width;
				double height;
				// All four doubles are required; on any miss, coords stays null as set at entry.
				if (this.TryGetDouble(ResourceStrings2.GetString(-922775344), out x) && this.TryGetDouble(ResourceStrings2.GetString(-922775391), out y) && this.TryGetDouble(ResourceStrings2.GetString(-922775375), out width) && this.TryGetDouble(ResourceStrings2.GetString(-922775421), out height))
				{
					coords = new Margins4(x, y, width, height);
					result = true;
					return result;
				}
			}
		}
		result = false;
		return result;
	}
	public bool TryGetRange(string elementName, out ColorRange madeWith)
	{
		bool result;
		madeWith = null;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				ArgbColor3 a;
				ArgbColor3 b;
				if (this.TryGetNodeRef(ResourceStrings2.GetString(-922775406), out a) && this.TryGetNodeRef(ResourceStrings2.GetString(-922775454), out b))
				{
					// The constructor receives the colours in reverse read order, with the second
					// key's colour first.
					madeWith = new ColorRange(b, a);
					result = true;
					return result;
				}
			}
		}
		result = false;
		return result;
	}
	public bool TryGetObject(string path, out ShapeGroup jsonElement)
	{
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			// A child scope takes precedence over a named value with the same path. In both cases
			// the result is true even when the found item is not a ShapeGroup, because the as cast
			// then yields null.
			jsonElement = (tag.GetFirstValue() as ShapeGroup);
			return true;
		}
		NodeBase5 element;
		if (this.TryFindElement(path, out element))
		{
			jsonElement = (element as ShapeGroup);
			return true;
		}
		jsonElement = null;
		return false;
	}
	public bool TryGetDecoration(string elementName, out PenSettings entry)
	{
		entry = null;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				// Starts from a transparent pen and applies each setting only when its key is
				// present, so a child with no recognised keys still returns true with the bare
				// pen. Each enum seed fixes which enum type is parsed.
				entry = new PenSettings(ArgbColor3.Transparent);
				Enum @enum = AnchorPosition.Left;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775437), ref @enum))
				{
					entry.SetBrush((AnchorPosition)@enum);
				}
				float[] array;
				if (this.TryGetFloatArray(ResourceStrings2.GetString(-922775485), out array))
				{
					entry.SetCompoundArray(array);
				}
				Enum enum2 = ArcStyle.Flat;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775457), ref enum2))
				{
					entry.SetPen((ArcStyle)enum2);
				}
				float num;
				if (this.TryGetFloat(ResourceStrings2.GetString(-922799524), out num))
				{
					entry.SetAlignment(num);
				}
				float[] array2;
				if (this.TryGetFloatArray(ResourceStrings2.GetString(-922775519), out array2))
				{
					entry.SetDashPattern(array2);
				}
				Enum enum3 = LineDashStyle.Solid;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775489), ref enum3))
				{
					entry.SetDashStyle((LineDashStyle)enum3);
				}
				Enum enum4 = LineCap3.Flat;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775537), ref enum4))
				{
					entry.SetEndCap((LineCap3)enum4);
				}
				Enum enum5 = LineJoinStyle.Bevel;
				if (this.TryGetEnum(ResourceStrings2.GetString(-923778464), ref enum5))
				{
					entry.SetCustomEndCap((LineJoinStyle)enum5);
				}
				float num2;
				if (this.TryGetFloat(ResourceStrings2.GetString(-923778488), out num2))
				{
					entry.SetMiterLimit(num2);
				}
				Enum enum6 = LineCap3.Flat;
				if (this.TryGetEnum(ResourceStrings2.GetString(-922775534), ref enum6))
				{
					entry.SetStartCap((LineCap3)enum6);
				}
				float num3;
				// Uses the same width key as ReadSize.
				if (this.TryGetFloat(ResourceStrings2.GetString(-923311213), out num3))
				{
					entry.SetWidth(num3);
				}
				Brush3 brush;
				if (this.TryGetBrush(ResourceStrings2.GetString(-923453373), out brush))
				{
					entry.SetPath(brush);
				}
				return true;
			}
		}
		return false;
	}
	public bool TryGetBrush(string elementName, out Brush3 brush)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				// Parsing the brush is left to PaintReader, which reads back through this reader
				// inside the child's RenderScope.
				result = new PaintReader(this).epqu(out brush);
				return result;
			}
		}
		brush = null;
		result = false;
		return result;
	}
	public bool TryGetTextStyle(string elementName, out TextFont2 font)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(elementName, out tag))
		{
			using (new RenderScope(tag))
			{
				Enum @enum = FontStyle3.Regular;
				float size;
				// Size and style are required, and a name string must follow. The variant is
				// optional and stays FontVariant.Normal when absent.
				if (this.TryGetFloat(ResourceStrings2.GetString(-922775069), out size) && this.TryGetEnum(ResourceStrings2.GetString(-923398848), ref @enum))
				{
					string text;
					if (this.TryGetString(ResourceStrings2.GetString(-923451180), out text))
					{
						Enum enum2 = FontVariant.Normal;
						this.TryGetEnum(ResourceStrings2.GetString(-922775054), ref enum2);
						int num;
						// Without the integer key, the font comes from FontRegistry2 by name. With
						// it, the integer is passed to GetScope().flyc, the same key and call
						// TryGetBytes uses, and the returned bytes are loaded through
						// ResourceFileReader.
						if (!this.TryGetInt(ResourceStrings2.GetString(-922775101), out num))
						{
							font = FontRegistry2.GetInstance().CreateFont(text, size, (FontStyle3)@enum, (FontVariant)enum2);
						}
						else
						{
							ResourceFileReader reader = new ResourceFileReader(new MemoryBlock(this.GetScope().flyc(num)));
							TextLayout5 files = reader.Load(string.Empty);
							font = new TextFont2(size, (FontStyle3)@enum, files, (FontVariant)enum2);
						}
						return true;
					}
				}
			}
		}
		font = null;
		result = false;
		return result;
	}
	public bool TryGetBytes(string path, out byte[] bytes)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			using (new RenderScope(tag))
			{
				int num;
				if (this.TryGetInt(ResourceStrings2.GetString(-922775101), out num))
				{
					bytes = this.GetScope().flyc(num);
					result = true;
					return result;
				}
			}
		}
		bytes = null;
		result = false;
		return result;
	}
	public bool TryGetNames(string path, out System.Collections.Generic.List<string> items)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			using (RenderScope scope = new RenderScope(tag))
			{
				items = new System.Collections.Generic.List<string>();
				// Each grandchild is entered in turn so that CurrentName reads its text. Names
				// come in the order GetChildren yields them, and an empty child list still returns
				// true with an empty list.
				using (IEnumerator<ConfigNode> enumerator = scope.GetContext().GetChildren().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode current = enumerator.Current;
						using (new RenderScope(current))
						{
							items.Add(this.CurrentName());
						}
					}
				}
				return true;
			}
		}
		items = null;
		result = false;
		return result;
	}
	public bool TryGetDictionary(string path, out Dictionary<string, string> dictionary)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			using (RenderScope scope = new RenderScope(tag))
			{
				dictionary = new Dictionary<string, string>();
				using (IEnumerator<ConfigNode> enumerator = scope.GetContext().GetChildren().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode current = enumerator.Current;
						using (new RenderScope(current))
						{
							string key;
							string value;
							// Children missing either the key or the value are skipped, and a
							// repeated key makes Dictionary.Add throw ArgumentException.
							if (this.TryGetString(ResourceStrings2.GetString(-923398813), out key) && this.TryGetString(ResourceStrings2.GetString(-922771689), out value))
							{
								dictionary.Add(key, value);
							}
						}
					}
				}
				return true;
			}
		}
		dictionary = null;
		result = false;
		return result;
	}
	public bool TryGetReferences(string path, out ArgbColor3[] folderWithChanges)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			using (RenderScope scope = new RenderScope(tag))
			{
				List<ArgbColor3> list = new List<ArgbColor3>();
				using (IEnumerator<ConfigNode> enumerator = scope.GetContext().GetChildren().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode current = enumerator.Current;
						using (new RenderScope(current))
						{
							ArgbColor3 item;
							// Reads each child's colour under the same value key TryGetDictionary
							// uses, and skips children without it.
							if (this.TryGetNodeRef(ResourceStrings2.GetString(-922771689), out item))
							{
								list.Add(item);
							}
						}
					}
				}
				folderWithChanges = list.ToArray();
				result = true;
				return result;
			}
		}
		folderWithChanges = null;
		result = false;
		return result;
	}
	public bool TryGetWeightedReferences(string path, out UnitScaleInfo[] items)
	{
		bool result;
		ConfigNode tag;
		if (this.TryFindScope(path, out tag))
		{
			using (RenderScope scope = new RenderScope(tag))
			{
				List<UnitScaleInfo> list = new List<UnitScaleInfo>();
				using (IEnumerator<ConfigNode> enumerator = scope.GetContext().GetChildren().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConfigNode current = enumerator.Current;
						using (new RenderScope(current))
						{
							ArgbColor3 a;
							float weight;
							// An entry is kept only when both its colour and its weight are
							// present.
							if (this.TryGetNodeRef(ResourceStrings2.GetString(-923395569), out a) && this.TryGetFloat(ResourceStrings2.GetString(-923352593), out weight))
							{
								list.Add(new UnitScaleInfo(a, weight));
							}
						}
					}
				}
				items = list.ToArray();
				result = true;
				return result;
			}
		}
		items = null;
		result = false;
		return result;
	}
	public bool TryFindScope(string path, out ConfigNode tag)
	{
		if (RenderScope.GetCurrent() == null)
		{
			ConfigNode tag2 = this.currentScope;
			// Searches only the direct children of the current scope, or of the RenderScope
			// context when one is active; a node with no children gives false.
			tag = (tag2.HasChildren() ? tag2.FindChild(path) : null);
		}
		else
		{
			ConfigNode tag3 = RenderScope.GetCurrent().GetContext();
			tag = (tag3.HasChildren() ? tag3.FindChild(path) : null);
		}
		return tag != null;
	}
	public bool TryFindElement(string path, out NodeBase5 jsonElement)
	{
		if (RenderScope.GetCurrent() == null)
		{
			ConfigNode tag = this.currentScope;
			// Looks in named values, the store that PopScope fills with owner-built results,
			// rather than in child scopes.
			jsonElement = (tag.HasNamedValues() ? tag.GetNamedValue(path) : null);
		}
		else
		{
			ConfigNode tag2 = RenderScope.GetCurrent().GetContext();
			jsonElement = (tag2.HasNamedValues() ? tag2.GetNamedValue(path) : null);
		}
		return jsonElement != null;
	}
	public IEnumerable<ConfigNode> FindScopes(string tagName)
	{
		IEnumerable<ConfigNode> result;
		if (RenderScope.GetCurrent() == null)
		{
			result = this.currentScope.EnumerateChildrenNamed(tagName);
		}
		else
		{
			ConfigNode scope = RenderScope.GetCurrent().GetContext();
			result = scope.EnumerateChildrenNamed(tagName);
		}
		return result;
	}

	/// <summary>
	/// Always the top of scopeStack while any scope is open, and null otherwise.
	/// </summary>
	private ConfigNode currentScope;

	/// <summary>
	/// Holds the value built by the most recent owned root scope to close, and stays null until one
	/// does.
	/// </summary>
	private NodeBase5 pendingValue;

	private Stack<ConfigNode> scopeStack = new Stack<ConfigNode>();
}
