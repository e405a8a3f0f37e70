/*
 * Walks a tree of Node tokens depth-first and passes each token's kind and value to the base
 * JsonReader's bpot. ReadNext emits the root first, then either enters a container through
 * ReadInto or moves on through ReadOver. SetEnd emits a container's closing token, and ReadToEnd
 * marks the finish with JsonToken.None. Between calls, _current and _parent record where the walk
 * stands. GetPath puts the root's own path in front of the base path.
 */
using System;
using Newtonsoft.Json;

internal sealed class TokenTreeReader : JsonReader, IFlagSet
{
    private readonly Node _root;
    private string _initialPath;
    /// <summary>
    /// This is the container whose children are being walked. After SetEnd it equals _current,
    /// which tells ReadNext that the container was already entered and closed.
    /// </summary>
    private Node _parent;
    /// <summary>
    /// Holds the node last emitted, or a container whose end token was just emitted, or null once
    /// the walk is over.
    /// </summary>
    private Node _current;

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenTreeReader" /> class reading the given token.
    /// </summary>
    /// <param name="token">The token being read.</param>
    public TokenTreeReader(Node token)
    {
        ArgumentGuard.RequireNotNull(token, StringTable.GetString(1522928160));

        _root = token;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenTreeReader" /> class reading the given token with the initial path.
    /// </summary>
    /// <param name="token">The token being read.</param>
    /// <param name="path">The initial path.</param>
    public TokenTreeReader(Node token, string path): this(token)
    {
        // A null path is later replaced by _root.atie() in GetPath. An empty one is kept and makes
        // GetPath return the base path unchanged.
        _initialPath = path;
    }

    /// <summary>
    /// Gets the token being read.
    /// </summary>
    /// <value>The token being read.</value>
    public Node CurrentToken => _current;

    /// <summary>
    /// Reads the next JSON token.
    /// </summary>
    /// <returns>
    /// true if the next token was read successfully; false if there are no more tokens to read.
    /// </returns>
    public override bool ReadNext()
    {
        if (bpnn() != 0)
        {
            if (_current == null)
            {
                return false;
            }

            // A container is entered only when _parent is not that container. A container just
            // closed by SetEnd is therefore stepped over rather than entered again.
            if (_current is ContainerItem container && _parent != container)
            {
                return ReadInto(container);
            }

            return ReadOver(_current);
        }

        // While bpnn() returns 0, the first call emits the root. A later call with _current
        // already holding the root returns false.
        if (_current == _root)
        {
            return false;
        }

        _current = _root;
        EmitToken(_current);

        return true;
    }

    private bool ReadOver(Node token)
    {
        if (token == _root)
        {
            ReadToEnd();
            return false;
        }

        Node next = token.dqdq;
        // The token counts as the last of its siblings when dqdq is null, when dqdq points back at
        // the token, or when the token is its dqdp's dqdu. In that case the walk climbs to dqdp
        // and closes it, or ends if there is no dqdp.
        if (next == null || next == token || token == token.dqdp.dqdu)
        {
            if (token.dqdp == null)
            {
                ReadToEnd();
                return false;
            }

            return SetEnd(token.dqdp);
        }

        _current = next;
        EmitToken(_current);

        return true;
    }

    private bool ReadToEnd()
    {
        _current = null;
        bpot(JsonToken.None);

        return false;
    }

    private JsonToken? GetEndToken(ContainerItem t)
    {
        switch (t.Type)
        {
            case JsonTokenType.Object:
                return JsonToken.EndObject;
            case JsonTokenType.Array:
                return JsonToken.EndArray;
            case JsonTokenType.Constructor:
                return JsonToken.EndConstructor;
            // A property has no closing token, so SetEnd moves straight past it to the next
            // sibling.
            case JsonTokenType.Property:
                return null;
            default:
                throw ObjectHelpers.CreateOutOfRange(StringTable.GetString(1522727392), t.Type, StringTable.GetString(1523570295));
        }
    }

    private bool ReadInto(ContainerItem c)
    {
        Node next = c.dqdt;
        // An empty container gets its end token at once, giving for example StartArray then
        // EndArray with nothing between them.
        if (next == null)
        {
            return SetEnd(c);
        }

        EmitToken(next);
        _current = next;
        // Setting _parent to the container means a first child that is itself a container differs
        // from _parent, so it is entered on the next call.
        _parent = c;

        return true;
    }

    private bool SetEnd(ContainerItem c)
    {
        JsonToken? closingToken = GetEndToken(c);
        if (closingToken.HasValue)
        {
            bpot(closingToken.GetValueOrDefault());
            // Setting both fields to the container makes the next ReadNext call ReadOver on it and
            // move to its sibling.
            _current = c;
            _parent = c;
            return true;
        }

        return ReadOver(c);
    }

    private void EmitToken(Node token)
    {
        switch (token.Type)
        {
            case JsonTokenType.Object:
                bpot(JsonToken.StartObject);
                break;
            case JsonTokenType.Array:
                bpot(JsonToken.StartArray);
                break;
            case JsonTokenType.Constructor:
                bpot(JsonToken.StartConstructor, ((ConstructorNode)token).Name);
                break;
            case JsonTokenType.Property:
                bpot(JsonToken.PropertyName, ((IChildNode)token).PropertyName());
                break;
            case JsonTokenType.Comment:
                bpot(JsonToken.Comment, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Integer:
                bpot(JsonToken.Integer, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Float:
                bpot(JsonToken.Float, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.String:
                bpot(JsonToken.String, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Boolean:
                bpot(JsonToken.Boolean, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Null:
                bpot(JsonToken.Null, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Undefined:
                bpot(JsonToken.Undefined, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Date:
                object v = ((OperandValue2)token).Value;

                if (v is DateTime dt)
                {
                    // A DateTime value is converted with bpns() before it is emitted. Other values
                    // stored as dates pass through unchanged.
                    v = XmlDateTimeHelper.ConvertKind(dt, bpns());
                }

                bpot(JsonToken.Date, v);
                break;
            case JsonTokenType.Raw:
                bpot(JsonToken.Raw, ((OperandValue2)token).Value);
                break;
            case JsonTokenType.Bytes:
                bpot(JsonToken.Bytes, ((OperandValue2)token).Value);
                break;
            // Guid, Uri and TimeSpan values are emitted as strings. For a Uri the string is its
            // OriginalString. A null value gives a null string instead of an exception.
            case JsonTokenType.Guid:
                bpot(JsonToken.String, SafeToString(((OperandValue2)token).Value));
                break;
            case JsonTokenType.Uri:
                object value = ((OperandValue2)token).Value;
                bpot(JsonToken.String, value is Uri u ? u.OriginalString : SafeToString(value));
                break;
            case JsonTokenType.TimeSpan:
                bpot(JsonToken.String, SafeToString(((OperandValue2)token).Value));
                break;
            default:
                throw ObjectHelpers.CreateOutOfRange(StringTable.GetString(1522727392), token.Type, StringTable.GetString(1523570257));
        }
    }

    private string SafeToString(object token)
    {
        return token?.ToString();
    }

    bool IFlagSet.IsSet()
    {
        // With bpnn() at 0 the answer is false, and the other two members return 0 in the same
        // case. A null _current gives the same answers.
        if (bpnn() == 0)
        {
            return false;
        }

        IFlagSet v = _current;

        return v != null && v.IsSet();
    }

    int IFlagSet.GetValue()
    {
        if (bpnn() == 0)
        {
            return 0;
        }

        IFlagSet v = _current;

        return v?.GetValue() ?? 0;
    }
    int IFlagSet.GetMask()
    {
        if (bpnn() == 0)
        {
            return 0;
        }

        IFlagSet v = _current;

        return v?.GetMask() ?? 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPath()
    {
        string path = base.dqhc;

        // The root's path is computed once and cached for later calls.
        if (_initialPath == null)
        {
            _initialPath = _root.atie();
        }

        if (StringHelper.IsEmpty(_initialPath))
        {
            return path;
        }

        if (StringHelper.IsEmpty(path))
        {
            return _initialPath;
        }

        // A segment starting with '[' joins directly, so an initial path a.b and a path [0] give
        // a.b[0]. Any other segment is joined with the StringTable string between them.
        if (StringHelper.StartsWithChar(path, '['))
        {
            path = _initialPath + path;
        }
        else
        {
            path = _initialPath + StringTable.GetString(1522932884) + path;
        }

        return path;
    }
}
