/*
 * Represents one SVG node as a tree of string-keyed attribute maps that Newtonsoft.Json can
 * round-trip. Both constructors run InitializeDefaults, which seeds one default property and
 * builds ParsedProperties from the node. ApplyDefaultProperties merges DefaultProperties into
 * Properties and counts declarations inside the style attribute, as split by ParseStyleAttribute,
 * as already set. Clone and CopyState copy every map and recursively clone the child tree,
 * pointing each cloned child's parent at its new owner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// OptIn means only members marked JsonProperty are written, so the private backing dictionaries
/// reach JSON through their public properties.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class SvgElement2
{
	[JsonProperty]
	private SvgElement2 parentNode;

	[JsonProperty]
	private FillRule clipRule;

	/// <summary>
	/// Not marked for JSON itself; it travels through the SerializablePath property instead.
	/// </summary>
	private GraphicsPath geometryPath;

	private SvgElement parsedProperties;

	[JsonProperty]
	internal Dictionary<string, string> StyleTagProperties = new Dictionary<string, string>();

	[JsonProperty]
	private Dictionary<int, SvgElement2> children = new Dictionary<int, SvgElement2>();

	[JsonProperty]
	private string svgName = string.Empty;

	[JsonProperty]
	private string elementBody = string.Empty;

	[JsonProperty]
	internal List<string> Categories = new List<string>();

	[JsonProperty]
	internal List<string> Animation = new List<string>();

	[JsonProperty]
	internal List<string> Descriptive = new List<string>();

	[JsonProperty]
	internal List<string> Shape = new List<string>();

	[JsonProperty]
	internal List<string> Structural = new List<string>();

	[JsonProperty]
	internal List<string> Gradient = new List<string>();

	[JsonProperty]
	private int maskNumber = -1;

	[JsonProperty]
	internal List<string> ConditionalProcessingAttributes = new List<string>();

	[JsonProperty]
	internal List<string> CoreAttributes = new List<string>();

	[JsonProperty]
	internal List<string> GraphicalAttributes = new List<string>();

	[JsonProperty]
	internal List<string> PresentationAttributes = new List<string>();

	[JsonProperty]
	internal List<string> AttributesXlink = new List<string>();

	[JsonProperty]
	internal List<string> AttributesOther = new List<string>();

	[JsonProperty]
	internal Dictionary<object, Matrix> Transformations = new Dictionary<object, Matrix>();

	private Dictionary<string, string> properties = new Dictionary<string, string>();

	private Dictionary<string, string> defaultProperties = new Dictionary<string, string>();

	private Dictionary<string, string> styleProperties = new Dictionary<string, string>();

	private string svgQualifiedName = string.Empty;

	/// <summary>
	/// The attributes dictionary is stored by reference, not copied, so later writes such as
	/// ApplyDefaultProperties change the caller's dictionary. A null qualified name becomes empty,
	/// and null attributes keep the fresh map.
	/// </summary>
	public SvgElement2(string name, string svgNodeQualifiedName, Dictionary<string, string> attributes = null, SvgElement2 parent = null)
	{
		SvgQualifiedName = svgNodeQualifiedName ?? string.Empty;
		SetSvgName(name);
		SetParent(parent);
		if (attributes != null)
		{
			Properties = attributes;
		}
		InitializeDefaults();
	}

	[JsonConstructor]
	public SvgElement2()
	{
		InitializeDefaults();
	}

	public virtual SvgElement2 GetParentElement()
	{
		return GetParentNode();
	}

	public virtual FillRule GetClipRule()
	{
		return clipRule;
	}

	public virtual GraphicsPath GetGeometryPath()
	{
		return geometryPath;
	}

	[JsonProperty]
	private SerializablePathData SerializablePath
	{
		get
		{
			return new SerializablePathData(geometryPath);
		}
		set
		{
			geometryPath = value.sej();
		}
	}

	public SvgElement2 GetParentNode()
	{
		return parentNode;
	}

	public void SetParent(SvgElement2 value)
	{
		parentNode = value;
	}

	[JsonProperty]
	public Dictionary<string, string> Properties
	{
		get
		{
			return properties;
		}
		set
		{
			properties = value;
		}
	}

	[JsonProperty]
	public Dictionary<string, string> DefaultProperties
	{
		get
		{
			return defaultProperties;
		}
		set
		{
			defaultProperties = value;
		}
	}

	[JsonProperty]
	public Dictionary<string, string> StyleProperties
	{
		get
		{
			return styleProperties;
		}
		set
		{
			styleProperties = value;
		}
	}

	public Dictionary<int, SvgElement2> GetChildren()
	{
		return children;
	}

	public void SetChildren(Dictionary<int, SvgElement2> value)
	{
		children = value;
	}

	public string GetSvgName()
	{
		return svgName;
	}

	public void SetSvgName(string value)
	{
		svgName = value;
	}

	[JsonProperty]
	public string SvgQualifiedName
	{
		get
		{
			return svgQualifiedName;
		}
		set
		{
			svgQualifiedName = value;
		}
	}

	public string GetElementBody()
	{
		return elementBody;
	}

	public void SetElementBody(string value)
	{
		elementBody = value;
	}

	public int GetMaskNumber()
	{
		return maskNumber;
	}

	public void SetMaskNumber(int value)
	{
		maskNumber = value;
	}

	[JsonProperty]
	internal SvgElement ParsedProperties
	{
		get
		{
			return parsedProperties;
		}
		private set
		{
			parsedProperties = value;
		}
	}

	/// <summary>
	/// Builds a fresh SvgElement rather than reusing ParsedProperties and applies its properties
	/// against an empty reference size. The x/y offsets plus width/height become the primary
	/// bounds, and the viewBox becomes the secondary bounds.
	/// </summary>
	public RectangleSizeCalculator ComputeLayoutResult()
	{
		SvgElement element = new SvgElement(this);
		element.ApplyProperties(new TransformParser(), new LengthConverter(), SizeF.Empty);
		RectangleF viewBox = element.ViewBox;
		RectangleF viewport = new RectangleF(element.XOffset, element.YOffset, element.Width, element.Height);
		RectangleSizeCalculator result = new RectangleSizeCalculator();
		result.SetPrimaryBounds(viewport);
		result.SetSecondaryBounds(viewBox);
		return result;
	}

	/// <summary>
	/// Depth-first, pre-order, case-insensitive search: this node itself is not tested, null
	/// children are skipped, the first match wins, and null is returned if nothing matches.
	/// </summary>
	public SvgElement2 FindDescendantBySvgName(string nodeName)
	{
		SvgElement2 obj = this;
		for (int i = 0; i < obj.GetChildren().Count; i++)
		{
			SvgElement2 child = obj.GetChildren()[i];
			if (child != null)
			{
				if (child.GetSvgName().Equals(nodeName, StringComparison.OrdinalIgnoreCase))
				{
					return child;
				}
				SvgElement2 descendant = child.FindDescendantBySvgName(nodeName);
				if (descendant != null)
				{
					return descendant;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Fills in defaults without overwriting anything: a default is added only when neither
	/// Properties nor, where a style attribute exists, its declarations already name the key.
	/// </summary>
	public void ApplyDefaultProperties()
	{
		KeyValuePair<string, string> current = default(KeyValuePair<string, string>);
		Dictionary<string, string> dictionary = ParseStyleAttribute(this);
		// When the first key is present and the second is absent from both sources, the second is
		// set to a fixed value. This runs before the loop, so the loop then finds that key present
		// and the value seeded by InitializeDefaults is not used.
		if (Properties.ContainsKey(StringDecoder.DecodeString(312947434)) || dictionary.ContainsKey(StringDecoder.DecodeString(312947434)))
		{
			if (!Properties.ContainsKey(StringDecoder.DecodeString(312812186)) && !dictionary.ContainsKey(StringDecoder.DecodeString(312812186)))
			{
				Properties.Add(StringDecoder.DecodeString(312812186), StringDecoder.DecodeString(312694656));
			}
		}
		foreach (KeyValuePair<string, string> defaultProperty in DefaultProperties)
		{
			current = defaultProperty;
			bool exists = false;
			if (Properties.ContainsKey(current.Key))
			{
				exists = true;
			}
			else if (Properties.ContainsKey(StringDecoder.DecodeString(312968186)) && dictionary.ContainsKey(current.Key))
			{
				exists = true;
			}
			if (!exists)
			{
				Properties.Add(current.Key, current.Value);
			}
		}
	}

	public virtual bool HasChildren()
	{
		return GetChildren().Count > 0;
	}

	public virtual object Clone()
	{
		SvgElement2 element = new SvgElement2();
		CopyState(this, element);
		return element;
	}

	/// <summary>
	/// Does nothing if either node is null. Otherwise newNode's maps and children are replaced with
	/// copies of node's, so each map is a separate dictionary afterwards.
	/// </summary>
	public static void CopyState(SvgElement2 node, SvgElement2 newNode)
	{
		if (node == null || newNode == null)
		{
			return;
		}
		// The clears are needed because newNode's constructor has already seeded
		// DefaultProperties; without them, Add would throw ArgumentException on the duplicate key.
		newNode.Properties.Clear();
		newNode.DefaultProperties.Clear();
		newNode.StyleProperties.Clear();
		newNode.StyleTagProperties.Clear();
		newNode.GetChildren().Clear();
		foreach (KeyValuePair<string, string> property in node.Properties)
		{
			KeyValuePair<string, string> current = property;
			newNode.Properties.Add(current.Key, current.Value);
		}
		foreach (KeyValuePair<string, string> defaultProperty in node.DefaultProperties)
		{
			KeyValuePair<string, string> current2 = defaultProperty;
			newNode.DefaultProperties.Add(current2.Key, current2.Value);
		}
		foreach (KeyValuePair<string, string> styleProperty in node.StyleProperties)
		{
			KeyValuePair<string, string> current3 = styleProperty;
			newNode.StyleProperties.Add(current3.Key, current3.Value);
		}
		foreach (KeyValuePair<string, string> styleTagProperty in node.StyleTagProperties)
		{
			KeyValuePair<string, string> current4 = styleTagProperty;
			newNode.StyleTagProperties.Add(current4.Key, current4.Value);
		}
		newNode.SetSvgName(node.GetSvgName());
		newNode.SvgQualifiedName = node.SvgQualifiedName;
		newNode.SetElementBody(node.GetElementBody());
		// The top-level copy shares the source's parent object, but that parent's children map
		// does not list the copy.
		newNode.SetParent(node.GetParentNode());
		newNode.SetMaskNumber(node.GetMaskNumber());
		// Each child is cloned through its virtual Clone, so the whole subtree is copied. Keys are
		// preserved, and each clone's parent is repointed at newNode rather than the source.
		foreach (KeyValuePair<int, SvgElement2> child in node.children)
		{
			KeyValuePair<int, SvgElement2> current5 = child;
			SvgElement2 obj = (SvgElement2)current5.Value.Clone();
			obj.parentNode = newNode;
			newNode.children.Add(current5.Key, obj);
		}
		if (node.ParsedProperties != null)
		{
			newNode.ParsedProperties = node.ParsedProperties.Clone();
		}
		else
		{
			newNode.ParsedProperties = null;
		}
	}

	/// <summary>
	/// Has the same effect as SetParent.
	/// </summary>
	public void AssignParent(SvgElement2 value)
	{
		parentNode = value;
	}

	/// <summary>
	/// Produces a multi-line dump: labelled scalar fields, the parent's name or a fixed placeholder
	/// when there is no parent, the child count, then four sections listing the key/value pairs of
	/// each map in the dictionary's enumeration order.
	/// </summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine($"{StringDecoder.DecodeString(313133500)}{GetSvgName()}");
		builder.AppendLine($"{StringDecoder.DecodeString(313133388)}{SvgQualifiedName}");
		builder.AppendLine($"{StringDecoder.DecodeString(313133398)}{GetElementBody()}");
		builder.AppendLine($"{StringDecoder.DecodeString(313133410)}{GetMaskNumber()}");
		builder.AppendLine($"{StringDecoder.DecodeString(313133425)}{GetClipRule()}");
		string parentName = GetParentElement() != null ? GetParentElement().GetSvgName() : StringDecoder.DecodeString(312692139);
		builder.AppendLine($"{StringDecoder.DecodeString(313133342)}{parentName}");
		builder.AppendLine($"{StringDecoder.DecodeString(313133329)}{GetChildren()?.Count ?? 0}");
		builder.AppendLine(StringDecoder.DecodeString(313133368));
		foreach (KeyValuePair<string, string> property in Properties)
		{
			builder.AppendLine($"{StringDecoder.DecodeString(313133254)}{property.Key}{StringDecoder.DecodeString(312676461)}{property.Value}{StringDecoder.DecodeString(312678077)}");
		}
		builder.AppendLine(StringDecoder.DecodeString(313133279));
		foreach (KeyValuePair<string, string> defaultProperty in DefaultProperties)
		{
			builder.AppendLine($"{StringDecoder.DecodeString(313133254)}{defaultProperty.Key}{StringDecoder.DecodeString(312676461)}{defaultProperty.Value}{StringDecoder.DecodeString(312678077)}");
		}
		builder.AppendLine(StringDecoder.DecodeString(313133284));
		foreach (KeyValuePair<string, string> styleProperty in StyleProperties)
		{
			builder.AppendLine($"{StringDecoder.DecodeString(313133254)}{styleProperty.Key}{StringDecoder.DecodeString(312676461)}{styleProperty.Value}{StringDecoder.DecodeString(312678077)}");
		}
		builder.AppendLine(StringDecoder.DecodeString(313133199));
		foreach (KeyValuePair<string, string> styleTagProperty in StyleTagProperties)
		{
			builder.AppendLine($"{StringDecoder.DecodeString(313133254)}{styleTagProperty.Key}{StringDecoder.DecodeString(312676461)}{styleTagProperty.Value}{StringDecoder.DecodeString(312678077)}");
		}
		return builder.ToString();
	}

	/// <summary>
	/// Returns an empty string when the key is missing, so a missing key and an empty value look
	/// the same to callers.
	/// </summary>
	public string GetProperty(string value)
	{
		if (Properties.ContainsKey(value))
		{
			return Properties[value];
		}
		return string.Empty;
	}

	public string GetParsedProperty(string value)
	{
		if (ParsedProperties.GetNode().Properties.ContainsKey(value))
		{
			return Properties[value];
		}
		return string.Empty;
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so this must run only once per instance; each
	/// constructor calls it once, on fresh dictionaries.
	/// </summary>
	private void InitializeDefaults()
	{
		DefaultProperties.Add(StringDecoder.DecodeString(312812186), StringDecoder.DecodeString(312957663));
		ParsedProperties = new SvgElement(this);
	}

	/// <summary>
	/// Returns an empty map when there is no style attribute. Declarations with fewer than two
	/// parts are dropped, and parts after the second are ignored. Names and values are trimmed, and
	/// a name declared twice keeps its last value.
	/// </summary>
	private static Dictionary<string, string> ParseStyleAttribute(SvgElement2 node)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (!node.Properties.ContainsKey(StringDecoder.DecodeString(312968186)))
		{
			return dictionary;
		}
		string[] array = node.Properties[StringDecoder.DecodeString(312968186)].ToString().Split(new string[1] { StringDecoder.DecodeString(312476018) }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			// Because empty entries are removed, a declaration whose name or value is empty splits
			// into a single part and is dropped by the length check.
			string[] array2 = text.Split(new string[1] { StringDecoder.DecodeString(312691267) }, StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length >= 2)
			{
				dictionary[array2[0].Trim()] = array2[1].Trim();
			}
		}
		return dictionary;
	}
}
