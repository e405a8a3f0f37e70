/*
 * Builds an in-memory JSON node tree from writer calls, passing each call to the base class and
 * then attaching a matching node. The field parent is the container that receives new nodes, and
 * current is the node last added or closed. Opening a container attaches it under parent and makes
 * it the new parent, and End climbs back up. A property node holds one value, so once its value
 * arrives, parent moves past it to its owner. A value written with no parent becomes rootValue
 * instead.
 */
using System;

internal sealed class TreeBuilder : ConversionTarget
{
	private JsonNode root;
	private JsonNode parent;
	private JsonValue rootValue;
	private Node4 current;

	/// <summary>
	/// The given node serves as both root and first parent, so later writes go under it rather than
	/// replacing it.
	/// </summary>
	public TreeBuilder(JsonNode node)
	{
		ArgumentGuard2.ThrowIfNull(node, ResourceStrings2.GetString(-922959449));
		root = node;
		parent = node;
	}

	public Node4 GetCurrent()
	{
		return current;
	}

	/// <summary>
	/// The container root wins; rootValue is returned only when root is null.
	/// </summary>
	public Node4 GetRoot()
	{
		if (root != null)
		{
			return root;
		}

		return rootValue;
	}

	public override void Flush()
	{
	}

	public override void Close()
	{
		base.Close();
	}

	public override void BeginArray()
	{
		base.BeginArray();
		AddParent(new ArrayMarker());
	}

	/// <summary>
	/// With no parent, the new container becomes root; parent is null only after End has climbed
	/// above the starting node.
	/// </summary>
	private void AddParent(JsonNode node)
	{
		if (parent == null)
		{
			root = node;
		}
		else
		{
			parent.AddNode(node);
		}

		parent = node;
		current = node;
	}

	/// <summary>
	/// Example: when a property holds an array, closing the array moves parent from the array to
	/// the property, then on to the object that owns the property.
	/// </summary>
	private void RemoveParent()
	{
		current = parent;
		parent = parent.GetParent();
		if (parent != null && parent.Type == NodeKind5.Property)
		{
			parent = parent.GetParent();
		}
	}

	public override void WriteEmptyObject()
	{
		base.WriteEmptyObject();
		AddParent(new ArrayNode());
	}

	public override void WriteStartConstructor(string name)
	{
		base.WriteStartConstructor(name);
		AddParent(new ConstructorNode(name));
	}

	protected override void End(JsonTokenType token)
	{
		RemoveParent();
	}

	/// <summary>
	/// When an ArrayMarker is open, the name is also set on it before the property node is pushed.
	/// </summary>
	public override void WriteReference(string name)
	{
		(parent as ArrayMarker)?.SetName(name);
		AddParent(new PropertyNode(name));
		base.WriteReference(name);
	}

	private void AddValue(object value, NodeKind5 kind, JsonTokenType token)
	{
		Add(new JsonValue(value, kind), token);
	}

	/// <summary>
	/// If the parent refuses the value, nothing changes and current keeps its old node. When the
	/// parent is a property, parent moves to the property's owner after the value is added. With no
	/// parent, a null value is stored as a null token.
	/// </summary>
	internal void Add(JsonValue value, JsonTokenType token)
	{
		if (parent != null)
		{
			if (parent.TryAddValue(value))
			{
				current = parent.GetLastChild();
				if (parent.Type == NodeKind5.Property)
				{
					parent = parent.GetParent();
				}
			}
		}
		else
		{
			rootValue = value ?? JsonValue.CreateNull();
			current = rootValue;
		}
	}

	public override void Write(object value)
	{
		base.Write(value);
	}

	public override void WriteNull()
	{
		base.WriteNull();
		Add(JsonValue.CreateNull(), JsonTokenType.Null);
	}

	public override void WriteUndefined()
	{
		base.WriteUndefined();
		Add(JsonValue.CreateUndefined(), JsonTokenType.Undefined);
	}

	public override void WriteRaw(string json)
	{
		base.WriteRaw(json);
		Add(new NodeFactory2((object)json), JsonTokenType.Raw);
	}

	public override void WriteComment(string text)
	{
		base.WriteComment(text);
		Add(JsonValue.CreateComment(text), JsonTokenType.Comment);
	}

	/// <summary>
	/// A null string is written as a null token rather than as a string value.
	/// </summary>
	public override void Write(string value)
	{
		if (value == null)
		{
			WriteNull();
			return;
		}

		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.String);
	}

	public override void Write(int value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	[CLSCompliant(false)]
	public override void Write(uint value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	public override void Write(long value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Integer);
	}

	[CLSCompliant(false)]
	public override void Write(ulong value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Integer);
	}

	public override void Write(float value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Float);
	}

	public override void Write(double value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Float);
	}

	public override void Write(bool value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Boolean);
	}

	public override void Write(short value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	[CLSCompliant(false)]
	public override void Write(ushort value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	/// <summary>
	/// A char is stored as a one-character string.
	/// </summary>
	public override void Write(char value)
	{
		base.Write(value);
		string text = value.ToString();
		Add(new JsonValue(text), JsonTokenType.String);
	}

	public override void Write(byte value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	[CLSCompliant(false)]
	public override void Write(sbyte value)
	{
		base.Write(value);
		AddValue(value, NodeKind5.Integer, JsonTokenType.Integer);
	}

	public override void Write(decimal value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.Float);
	}

	/// <summary>
	/// The tree receives the value after EnsureDateTime applies the zone handling, while the base
	/// class receives it as passed.
	/// </summary>
	public override void Write(DateTime value)
	{
		base.Write(value);
		value = DateFormatter.EnsureDateTime(value, GetDateTimeZoneHandling());
		Add(new JsonValue(value), JsonTokenType.Date);
	}

	public override void Write(byte[] value)
	{
		base.Write(value);
		Add(new JsonValue(value, NodeKind5.Bytes), JsonTokenType.Bytes);
	}

	public override void Write(TimeSpan value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.String);
	}

	public override void Write(Guid value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.String);
	}

	public override void Write(Uri value)
	{
		base.Write(value);
		Add(new JsonValue(value), JsonTokenType.String);
	}

	/// <summary>
	/// The fast path applies only to a TokenCursor with all three options true; every other case
	/// goes to base.WriteNodeCore.
	/// </summary>
	internal override void WriteNode(CursorBase cursor, bool optionA, bool optionB, bool optionC)
	{
		TokenCursor tokenCursor = cursor as TokenCursor;
		if (tokenCursor != null && optionA && optionB && optionC)
		{
			// A cursor that has not started is moved to its first token; if there is none, nothing
			// is written.
			if (tokenCursor.GetTokenType() == JsonTokenType.None && !tokenCursor.Read())
			{
				return;
			}

			Node4 node = tokenCursor.GetCurrentToken().CloneNode(null);
			if (parent != null)
			{
				parent.AddChild(node);
				current = parent.GetLastChild();
				// A property holds a single value, so after the copy parent moves to its owner and
				// AutoComplete is called with a Null token.
				if (parent.Type == NodeKind5.Property)
				{
					parent = parent.GetParent();
					AutoComplete(JsonTokenType.Null);
				}
			}
			else
			{
				current = node;
				// Without a parent, the copy becomes root or rootValue according to its type, but
				// only when neither is set yet.
				if (root == null && rootValue == null)
				{
					root = node as JsonNode;
					rootValue = node as JsonValue;
				}
			}

			tokenCursor.Advance();
			return;
		}

		base.WriteNodeCore(cursor, optionA, optionB, optionC);
	}
}
