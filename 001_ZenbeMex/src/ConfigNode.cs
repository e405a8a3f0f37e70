/*
 * Holds a node that is built through setters and turned into a DataValue by Serialize. A node made
 * by CreateTrue or CreateFalse carries a fixed boolean instead: every setter except SetConverter
 * then throws InvalidOperationException through EnsureMutable, CountSetFields returns 0, and
 * Serialize emits only the boolean. For any other node, Serialize writes one map entry for each
 * field that is set and recurses into the attribute, parent, next, owner and child nodes. Each
 * node's converter, if it has one, is applied to that node's own result through the
 * SerializeContext.
 */
using System;
using System.Collections.Generic;

internal sealed class ConfigNode
{
	/// <summary>
	/// True only for a node built by CreateTrue; a regular node has no fixed value and returns
	/// false both here and from IsFalse.
	/// </summary>
	public bool IsTrue()
	{
		bool? flag = this.fixedValue;
		return flag.HasValue && flag.GetValueOrDefault();
	}

	public bool IsFalse()
	{
		bool? flag = this.fixedValue;
		return flag.HasValue && !flag.GetValueOrDefault();
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.EnsureMutable();
		this.label = value;
	}

	public string GetCaption()
	{
		return this.caption;
	}

	public void SetCaption(string value)
	{
		this.EnsureMutable();
		this.caption = value;
	}

	public SchemaType GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(SchemaType value)
	{
		this.EnsureMutable();
		this.flags = value;
	}

	public string GetKeyword()
	{
		return this.keyword;
	}

	public void SetKeyword(string value)
	{
		this.EnsureMutable();
		this.keyword = value;
	}

	public string GetDescription()
	{
		return this.description;
	}

	public void SetDescription(string value)
	{
		this.EnsureMutable();
		this.description = value;
	}

	public DataValue GetValue()
	{
		return this.value;
	}

	public void SetValue(DataValue value)
	{
		this.EnsureMutable();
		this.value = value;
	}

	public List<KeyValuePair<string, ConfigNode>> GetAttributes()
	{
		return this.attributes;
	}

	public void SetAttributes(List<KeyValuePair<string, ConfigNode>> value)
	{
		this.EnsureMutable();
		this.attributes = value;
	}

	public List<string> GetTags()
	{
		return this.tags;
	}

	public void SetTags(List<string> value)
	{
		this.EnsureMutable();
		this.tags = value;
	}

	public ConfigNode GetParent()
	{
		return this.parent;
	}

	public void SetParent(ConfigNode value)
	{
		this.EnsureMutable();
		this.parent = value;
	}

	public ConfigNode GetNext()
	{
		return this.next;
	}

	public void SetNext(ConfigNode value)
	{
		this.EnsureMutable();
		this.next = value;
	}

	public DataArray GetItems()
	{
		return this.items;
	}

	public void SetItems(DataArray value)
	{
		this.EnsureMutable();
		this.items = value;
	}

	public ConfigNode GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(ConfigNode value)
	{
		this.EnsureMutable();
		this.owner = value;
	}

	public List<ConfigNode> GetChildren()
	{
		return this.children;
	}

	public void SetChildren(List<ConfigNode> value)
	{
		this.EnsureMutable();
		this.children = value;
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	public void SetLocked(bool value)
	{
		this.EnsureMutable();
		this.locked = value;
	}

	public DataValue GetExtra()
	{
		return this.extra;
	}

	public void SetExtra(DataValue value)
	{
		this.EnsureMutable();
		this.extra = value;
	}

	public int? GetMinWidth()
	{
		return this.minWidth;
	}

	public void SetMinWidth(int? value)
	{
		this.EnsureMutable();
		this.minWidth = value;
	}

	public int? GetMaxWidth()
	{
		return this.maxWidth;
	}

	public void SetMaxWidth(int? value)
	{
		this.EnsureMutable();
		this.maxWidth = value;
	}

	public ConverterKind? GetConverter()
	{
		return this.converter;
	}

	/// <summary>
	/// Unlike every other setter, this one skips EnsureMutable. A converter can therefore be
	/// attached to a fixed node, and Serialize then passes that node's boolean through the
	/// converter.
	/// </summary>
	public void SetConverter(ConverterKind? value)
	{
		this.converter = value;
	}

	/// <summary>
	/// Throws InvalidOperationException with no message; EnsureMutable calls it for fixed nodes.
	/// </summary>
	internal static void ThrowInvalidState()
	{
		throw new InvalidOperationException();
	}

	public static ConfigNode CreateFalse()
	{
		return new ConfigNode(false);
	}

	public static ConfigNode CreateTrue()
	{
		return new ConfigNode(true);
	}

	/// <summary>
	/// Counts the map entries Serialize would write for this node, one for each set field and 16 at
	/// most. Extra and converter are not counted, and a fixed node gives 0. Example: with only
	/// label and minWidth set, the result is 2.
	/// </summary>
	public int CountSetFields()
	{
		if (this.fixedValue != null)
		{
			return 0;
		}
		int count = 0;
		ConfigNode.Increment(this.GetLabel() != null, ref count);
		ConfigNode.Increment(this.GetCaption() != null, ref count);
		ConfigNode.Increment(this.GetFlags() != 0, ref count);
		ConfigNode.Increment(this.GetKeyword() != null, ref count);
		ConfigNode.Increment(this.GetDescription() != null, ref count);
		ConfigNode.Increment(this.GetValue() != null, ref count);
		ConfigNode.Increment(this.GetAttributes() != null, ref count);
		ConfigNode.Increment(this.GetTags() != null, ref count);
		ConfigNode.Increment(this.GetParent() != null, ref count);
		ConfigNode.Increment(this.GetNext() != null, ref count);
		ConfigNode.Increment(this.GetItems() != null, ref count);
		ConfigNode.Increment(this.GetOwner() != null, ref count);
		ConfigNode.Increment(this.GetChildren() != null, ref count);
		ConfigNode.Increment(this.IsLocked(), ref count);
		ConfigNode.Increment(this.GetMinWidth() != null, ref count);
		ConfigNode.Increment(this.GetMaxWidth() != null, ref count);
		return count;
	}

	/// <summary>
	/// Adds the Null flag only when some flag is already set, so a node with no flags stays without
	/// flags and a fixed node is left alone. Example: String becomes String|Null, which
	/// FlagsToValue writes as an array of names unless FlagName maps that value directly.
	/// </summary>
	public void MarkDirty()
	{
		if (this.fixedValue != null)
		{
			return;
		}
		if (this.GetFlags() != 0)
		{
			this.SetFlags(this.GetFlags() | SchemaType.Null);
		}
	}

	/// <summary>
	/// Map entries are added in a fixed order under keys from StringTable2. Nested nodes are
	/// serialized first with the same context, so their converters run before this node's own
	/// converter.
	/// </summary>
	public DataValue Serialize(SerializeContext context)
	{
		bool? flag = this.fixedValue;
		if (flag.HasValue)
		{
			// A fixed node becomes the bare boolean, passed through its converter if one is set,
			// and is never a map.
			return this.ApplyConverter(flag.GetValueOrDefault(), context);
		}
		DataMap map = new DataMap();
		if (this.GetLabel() != null)
		{
			map.Add(StringTable2.Lookup(-2076722285), this.GetLabel());
		}
		if (this.GetCaption() != null)
		{
			map.Add(StringTable2.Lookup(-2077876577), this.GetCaption());
		}
		DataValue flagsValue = ConfigNode.FlagsToValue(this.GetFlags());
		if (flagsValue != null)
		{
			map.Add(StringTable2.Lookup(-2076907344), flagsValue);
		}
		if (this.GetKeyword() != null)
		{
			map.Add(StringTable2.Lookup(-2076404436), this.GetKeyword());
		}
		if (this.GetDescription() != null)
		{
			map.Add(StringTable2.Lookup(-2076717731), this.GetDescription());
		}
		if (this.GetValue() != null)
		{
			map.Add(StringTable2.Lookup(-2077876600), this.GetValue());
		}
		if (this.GetAttributes() != null)
		{
			DataMap attributeMap = new DataMap();
			foreach (KeyValuePair<string, ConfigNode> pair in this.GetAttributes())
			{
				attributeMap.Add(pair.Key, pair.Value.Serialize(context));
			}
			map.Add(StringTable2.Lookup(-2076397581), attributeMap);
		}
		if (this.GetTags() != null)
		{
			DataArray tagArray = new DataArray();
			foreach (string tag in this.GetTags())
			{
				tagArray.Add(tag);
			}
			map.Add(StringTable2.Lookup(-2076231855), tagArray);
		}
		if (this.GetParent() != null)
		{
			map.Add(StringTable2.Lookup(-2076774142), this.GetParent().Serialize(context));
		}
		if (this.GetNext() != null)
		{
			map.Add(StringTable2.Lookup(-2077876604), this.GetNext().Serialize(context));
		}
		if (this.GetItems() != null)
		{
			// Items are added as they are stored, while tags and children are rebuilt element by
			// element into new arrays.
			map.Add(StringTable2.Lookup(-2077876575), this.GetItems());
		}
		if (this.GetOwner() != null)
		{
			map.Add(StringTable2.Lookup(-2076907466), this.GetOwner().Serialize(context));
		}
		if (this.GetChildren() != null)
		{
			DataArray childArray = new DataArray();
			foreach (ConfigNode child in this.GetChildren())
			{
				childArray.Add(child.Serialize(context));
			}
			map.Add(StringTable2.Lookup(-2077876514), childArray);
		}
		// Extra is written under this key only when locked is set. If locked is set and extra is
		// absent, the entry gets a null value; extra on its own is never written.
		if (this.IsLocked())
		{
			map.Add(StringTable2.Lookup(-2076997250), this.GetExtra());
		}
		int? min = this.GetMinWidth();
		if (min.HasValue)
		{
			map.Add(StringTable2.Lookup(-2077876534), min.GetValueOrDefault());
		}
		int? max = this.GetMaxWidth();
		if (max.HasValue)
		{
			map.Add(StringTable2.Lookup(-2076404420), max.GetValueOrDefault());
		}
		return this.ApplyConverter(map, context);
	}

	/// <summary>
	/// Swaps a fixed node for a new editable one so that callers can set fields. False becomes an
	/// empty node whose owner is a new true node, true becomes an empty node, and a regular node is
	/// kept. node must not be null.
	/// </summary>
	public static void EnsureInstance(ref ConfigNode node)
	{
		bool? flag = node.fixedValue;
		if (flag.HasValue)
		{
			if (!flag.GetValueOrDefault())
			{
				ConfigNode replacement = new ConfigNode();
				replacement.SetOwner(ConfigNode.CreateTrue());
				node = replacement;
				return;
			}
			node = new ConfigNode();
		}
	}

	/// <summary>
	/// Gives the order in which FlagsToValue lists names for combined flags; a new list is built on
	/// each call.
	/// </summary>
	private static ItemList<SchemaType> GetFlagOrder()
	{
		return new ItemList<SchemaType>(new SchemaType[]
		{
			SchemaType.String,
			SchemaType.Object,
			SchemaType.Array,
			SchemaType.Boolean,
			SchemaType.Number,
			SchemaType.Integer,
			SchemaType.Null
		});
	}

	private void EnsureMutable()
	{
		bool? flag = this.fixedValue;
		if (flag != null)
		{
			ConfigNode.ThrowInvalidState();
		}
	}

	/// <summary>
	/// Zero gives null, which makes Serialize omit the key. A value that FlagName names becomes one
	/// string. Any other value becomes an array holding the names of the listed flags it contains,
	/// in GetFlagOrder order, so bits outside those seven are dropped. Example: Integer|String
	/// gives the String name, then the Integer name.
	/// </summary>
	public static DataValue FlagsToValue(SchemaType value)
	{
		if (value == 0)
		{
			return null;
		}
		string text = ConfigNode.FlagName(value);
		if (text != null)
		{
			return text;
		}
		DataArray values = new DataArray();
		foreach (SchemaType item in ConfigNode.GetFlagOrder())
		{
			if ((value & item) != 0)
			{
				values.Add(ConfigNode.FlagName(item));
			}
		}
		return values;
	}

	/// <summary>
	/// Names exactly the seven listed SchemaType values; any other value gives null.
	/// </summary>
	internal static string FlagName(SchemaType value)
	{
		string result;
		switch (value)
		{
		case SchemaType.Null:
			result = StringTable2.Lookup(-2076897377);
			break;
		case SchemaType.Boolean:
			result = StringTable2.Lookup(-2076907324);
			break;
		case SchemaType.Object:
			result = StringTable2.Lookup(-2076907297);
			break;
		case SchemaType.Array:
			result = StringTable2.Lookup(-2076985917);
			break;
		case SchemaType.String:
			result = StringTable2.Lookup(-2076734161);
			break;
		case SchemaType.Number:
			result = StringTable2.Lookup(-2076872752);
			break;
		case SchemaType.Integer:
			result = StringTable2.Lookup(-2076936445);
			break;
		default:
			result = null;
			break;
		}
		return result;
	}

	private static void Increment(bool predicate, ref int count)
	{
		count += (predicate ? 1 : 0);
	}

	/// <summary>
	/// Hands the node's converter kind and the data to context.ConvertValue when a converter is
	/// set; otherwise returns the data unchanged.
	/// </summary>
	private DataValue ApplyConverter(DataValue data, SerializeContext context)
	{
		ConverterKind? converterKind = this.GetConverter();
		if (converterKind != null)
		{
			ConverterKind value = converterKind.GetValueOrDefault();
			return context.ConvertValue(value, data);
		}
		return data;
	}

	public ConfigNode()
	{
	}

	/// <summary>
	/// Used only by CreateTrue and CreateFalse. fixedValue is readonly, so such a node stays fixed
	/// for its whole life.
	/// </summary>
	private ConfigNode(bool value)
	{
		this.fixedValue = new bool?(value);
	}

	private string label;

	private string caption;

	private SchemaType flags;

	private string keyword;

	private string description;

	private DataValue value;

	private List<KeyValuePair<string, ConfigNode>> attributes;

	private List<string> tags;

	private ConfigNode parent;

	private ConfigNode next;

	private DataArray items;

	private ConfigNode owner;

	private List<ConfigNode> children;

	private bool locked;

	private DataValue extra;

	private int? minWidth;

	private int? maxWidth;

	private ConverterKind? converter;

	/// <summary>
	/// Null for an editable node; true or false for a fixed node, which then serializes as that
	/// boolean.
	/// </summary>
	private readonly bool? fixedValue;
}
