/*
 * Walks a Node4 tree from root and reports one token per Read through cwwo. Read starts at root,
 * then either enters a JsonNode with ReadInto or steps on with MoveToNext. SetEnd reports a
 * container's closing token, and SetToken maps a node to its token. current and parent keep the
 * position between calls: current is the node last reported, parent the JsonNode last entered or
 * closed.
 */
using System;

internal sealed class TokenCursor : CursorBase, IVersionedRecord
{
	private readonly Node4 root;

	private string initialPath;

	private Node4 parent;

	private Node4 current;

	public TokenCursor(Node4 node)
	{
		ArgumentGuard2.ThrowIfNull(node, ResourceStrings2.GetString(-923431729));
		root = node;
	}

	public Node4 GetCurrentToken()
	{
		return current;
	}

	/// <summary>
	/// While cwvp() is 0 this reports root once; afterwards a JsonNode is entered only while parent
	/// differs from it.
	/// </summary>
	public override bool Read()
	{
		if (cwvp() != 0)
		{
			if (current == null)
			{
				return false;
			}
			JsonNode container = current as JsonNode;
			if (container != null && parent != container)
			{
				return ReadInto(container);
			}
			return MoveToNext(current);
		}
		if (current == root)
		{
			return false;
		}
		current = root;
		SetToken(current);
		return true;
	}

	private bool MoveToNext(Node4 node)
	{
		if (node == root)
		{
			return Finish();
		}
		// When the next node is null, the same node, or equal to
		// node.cxiv().__n39075449c977a1a40de19c08(), the walk closes node.cxiv() instead, or
		// finishes if cxiv() is null.
		Node4 next = node.cxiy();
		if (next == null || next == node || node == node.cxiv().__n39075449c977a1a40de19c08())
		{
			if (node.cxiv() == null)
			{
				return Finish();
			}
			return SetEnd(node.cxiv());
		}
		current = next;
		SetToken(current);
		return true;
	}

	private bool Finish()
	{
		// Clearing current makes Read return false while cwvp() is nonzero.
		current = null;
		cwwo(JsonTokenType.None);
		return false;
	}

	private JsonTokenType? GetEndToken(JsonNode node)
	{
		switch (node.Type)
		{
		case NodeKind5.Object:
			return JsonTokenType.EndObject;
		case NodeKind5.Array:
			return JsonTokenType.EndArray;
		case NodeKind5.Constructor:
			return JsonTokenType.EndConstructor;
		case NodeKind5.Property:
			// A Property has no end token, so SetEnd moves straight on from it.
			return null;
		}
		throw Guard.CreateArgumentOutOfRange(ResourceStrings2.GetString(-923390619), node.Type, ResourceStrings2.GetString(-922959386));
	}

	private bool ReadInto(JsonNode node)
	{
		Node4 first = node.__n1b03fbf800c4f3561f8e16af();
		// A JsonNode with no first child reports its end token at once.
		if (first == null)
		{
			return SetEnd(node);
		}
		SetToken(first);
		current = first;
		parent = node;
		return true;
	}

	private bool SetEnd(JsonNode node)
	{
		JsonTokenType? endToken = GetEndToken(node);
		if (endToken.HasValue)
		{
			cwwo(endToken.GetValueOrDefault());
			// Setting parent to the closed node makes the next Read see parent equal to current,
			// so it moves past the node instead of entering it again.
			current = node;
			parent = node;
			return true;
		}
		return MoveToNext(node);
	}

	private void SetToken(Node4 node)
	{
		switch (node.Type)
		{
		case NodeKind5.Object:
			cwwo(JsonTokenType.StartObject);
			break;
		case NodeKind5.Array:
			cwwo(JsonTokenType.StartArray);
			break;
		case NodeKind5.Constructor:
			cwwo(JsonTokenType.StartConstructor, ((ConstructorNode)node).GetName());
			break;
		case NodeKind5.Property:
			cwwo(JsonTokenType.PropertyName, ((PropertyNode)node).GetText());
			break;
		case NodeKind5.Comment:
			cwwo(JsonTokenType.Comment, ((JsonValue)node).azky());
			break;
		case NodeKind5.Integer:
			cwwo(JsonTokenType.Integer, ((JsonValue)node).azky());
			break;
		case NodeKind5.Float:
			cwwo(JsonTokenType.Float, ((JsonValue)node).azky());
			break;
		case NodeKind5.String:
			cwwo(JsonTokenType.String, ((JsonValue)node).azky());
			break;
		case NodeKind5.Boolean:
			cwwo(JsonTokenType.Boolean, ((JsonValue)node).azky());
			break;
		case NodeKind5.Null:
			cwwo(JsonTokenType.Null, ((JsonValue)node).azky());
			break;
		case NodeKind5.Undefined:
			cwwo(JsonTokenType.Undefined, ((JsonValue)node).azky());
			break;
		case NodeKind5.Date:
		{
			object obj = ((JsonValue)node).azky();
			if (obj is DateTime)
			{
				DateTime value = (DateTime)obj;
				// DateTime values are formatted with cwvu(); any other object passes through
				// unchanged.
				obj = DateFormatter.emmx(value, cwvu());
			}
			cwwo(JsonTokenType.Date, obj);
			break;
		}
		case NodeKind5.Raw:
			cwwo(JsonTokenType.Raw, ((JsonValue)node).azky());
			break;
		case NodeKind5.Bytes:
			cwwo(JsonTokenType.Bytes, ((JsonValue)node).azky());
			break;
		case NodeKind5.Guid:
			// Guid, Uri and TimeSpan values are reported as String tokens, and a null value gives
			// a null string.
			cwwo(JsonTokenType.String, SafeToString(((JsonValue)node).azky()));
			break;
		case NodeKind5.Uri:
		{
			object obj2 = ((JsonValue)node).azky();
			Uri uri = obj2 as Uri;
			cwwo(JsonTokenType.String, uri != null ? uri.OriginalString : SafeToString(obj2));
			break;
		}
		case NodeKind5.TimeSpan:
			cwwo(JsonTokenType.String, SafeToString(((JsonValue)node).azky()));
			break;
		default:
			throw Guard.CreateArgumentOutOfRange(ResourceStrings2.GetString(-923390619), node.Type, ResourceStrings2.GetString(-922959420));
		}
	}

	private string SafeToString(object value)
	{
		if (value == null)
		{
			return null;
		}
		return value.ToString();
	}

	/// <summary>
	/// These members return false or 0 while cwvp() is 0 or no node is current, and otherwise
	/// forward to current.
	/// </summary>
	bool IVersionedRecord.__n8c80b6d82d162d5694bfce7a()
	{
		if (cwvp() == 0)
		{
			return false;
		}
		IVersionedRecord record = current;
		return record != null && record.__n8c80b6d82d162d5694bfce7a();
	}

	int IVersionedRecord.__nde150ca1c11839fccea4da53()
	{
		if (cwvp() == 0)
		{
			return 0;
		}
		IVersionedRecord record = current;
		if (record != null)
		{
			return record.__nde150ca1c11839fccea4da53();
		}
		return 0;
	}

	int IVersionedRecord.__n90caccf0cc5d2155349f85a2()
	{
		if (cwvp() == 0)
		{
			return 0;
		}
		IVersionedRecord record = current;
		if (record != null)
		{
			return record.__n90caccf0cc5d2155349f85a2();
		}
		return 0;
	}

	public override string Path()
	{
		string path = base.Path();
		// initialPath comes from root once; a null result is fetched again on the next call.
		if (initialPath == null)
		{
			initialPath = root.cxjc();
		}
		if (!StringHelpers.IsNullOrEmpty(initialPath))
		{
			if (StringHelpers.IsNullOrEmpty(path))
			{
				return initialPath;
			}
			// With initialPath "a" and base path "[0]" the result is "a[0]"; other base paths get
			// a resource separator in between.
			if (StringHelpers.StartsWithChar(path, '['))
			{
				path = initialPath + path;
			}
			else
			{
				path = initialPath + ResourceStrings2.GetString(-923333581) + path;
			}
		}
		return path;
	}
}
