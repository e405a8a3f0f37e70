/*
 * Builds an in-memory node tree from Newtonsoft.Json writer calls. Most overrides call the
 * JsonWriter base first, which keeps the base writer's state checks, and then update the tree.
 * Starting an object, array, property or identifier opens a container through AddParent, WriteEnd
 * closes one through RemoveParent, and values reach AddToken through AddValue. The fields are
 * shared state: parent receives the next node, root or value holds the top-level result returned
 * by GetRoot, and current is the node most recently added or closed.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using JsonToken = Newtonsoft.Json.JsonToken;

/// <summary>
/// A JSON writer that builds a tree of tokens.
/// </summary>
internal sealed class JsonTokenTreeWriter : JsonWriter
{
    /// <summary>
    /// root is the outermost container; value holds a scalar written while no container was open.
    /// </summary>
    private ContainerItem root;
    private ContainerItem parent;
    private OperandValue2 value;
    private Node current;

    /// <summary>
    /// Nodes written afterwards go under container, which also serves as root; it must not be null.
    /// </summary>
    public JsonTokenTreeWriter(ContainerItem container)
    {
        ArgumentGuard.RequireNotNull(container, nameof(container));
        root = container;
        parent = container;
    }

    public JsonTokenTreeWriter()
    {
    }

    public Node GetCurrent()
    {
        return current;
    }

    public Node GetRoot()
    {
        if (root != null)
        {
            return root;
        }

        return value;
    }

    public override void Flush()
    {
    }

    public override void Close()
    {
        base.Close();
    }

    public override void WriteStartObject()
    {
        base.WriteStartObject();
        AddParent(new IQueryContext());
    }

    /// <summary>
    /// Attaches the new container to the open parent through cbln, or makes it root when none is
    /// open, and then makes it the parent for the tokens that follow.
    /// </summary>
    private void AddParent(ContainerItem container)
    {
        if (parent == null)
        {
            root = container;
        }
        else
        {
            parent.cbln(container);
        }

        parent = container;
        current = container;
    }

    /// <summary>
    /// The closed container becomes current, and parent moves to that container's dqdp. If the node
    /// found there is a Property, it is skipped too, because a property ends with its one value.
    /// For example, closing the array in {"a":[1]} moves parent past the "a" property to that
    /// property's dqdp.
    /// </summary>
    private void RemoveParent()
    {
        current = parent;
        parent = parent.dqdp;

        if (parent != null && parent.Type == JsonTokenType.Property)
        {
            parent = parent.dqdp;
        }
    }

    public override void WriteStartArray()
    {
        base.WriteStartArray();
        AddParent(new jmj());
    }

    public override void WritePropertyName(string name)
    {
        base.WritePropertyName(name);
        AddParent(new ConstructorNode(name));
    }

    /// <summary>
    /// The end token is ignored and the base is not called; each call closes exactly one container.
    /// </summary>
    protected override void WriteEnd(JsonToken token)
    {
        RemoveParent();
    }

    /// <summary>
    /// Here the tree changes before base.WriteIdentifier runs, and an IQueryContext parent first
    /// gets Remove(name).
    /// </summary>
    public override void WriteIdentifier(string name)
    {
        (parent as IQueryContext)?.Remove(name);
        AddParent(new IChildNode(name));
        base.WriteIdentifier(name);
    }

    private void AddValue(object tokenValue, JsonToken token)
    {
        AddToken(new OperandValue2(tokenValue), token);
    }

    /// <summary>
    /// Inside a container the token goes to parent.cblm. Only when that returns true does current
    /// move to parent.dqdu and a Property parent get left. With no container open the token becomes
    /// value, and a null token is replaced by OperandValue2.CreateNull().
    /// </summary>
    internal void AddToken(OperandValue2 tokenValue, JsonToken token)
    {
        if (parent != null)
        {
            if (parent.cblm(tokenValue))
            {
                current = parent.dqdu;

                if (parent.Type == JsonTokenType.Property)
                {
                    parent = parent.dqdp;
                }
            }
        }
        else
        {
            value = tokenValue ?? OperandValue2.CreateNull();
            current = value;
        }
    }

    /// <summary>
    /// Adds nothing itself: the base JsonWriter sends null to WriteNull and other supported values
    /// to the typed overloads below, which add the node.
    /// </summary>
    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    public override void WriteNull()
    {
        base.WriteNull();
        AddToken(null, JsonToken.Null);
    }

    public override void WriteUndefined()
    {
        base.WriteUndefined();
        AddToken(null, JsonToken.Undefined);
    }

    public override void WriteRaw(string json)
    {
        base.WriteRaw(json);
        AddToken(new SerializedString(json), JsonToken.Raw);
    }

    public override void WriteComment(string text)
    {
        base.WriteComment(text);
        AddToken(OperandValue2.CreateComment(text), JsonToken.Comment);
    }

    public override void WriteValue(string value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.String);
    }

    public override void WriteValue(int value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(uint value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    public override void WriteValue(long value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ulong value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    public override void WriteValue(float value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Float);
    }

    public override void WriteValue(double value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Float);
    }

    public override void WriteValue(bool value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Boolean);
    }

    public override void WriteValue(short value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ushort value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    public override void WriteValue(char value)
    {
        base.WriteValue(value);
        // The char is stored as a one-character invariant-culture string with a String token.
        string text = value.ToString(CultureInfo.InvariantCulture);
        AddValue(text, JsonToken.String);
    }

    public override void WriteValue(byte value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(sbyte value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Integer);
    }

    public override void WriteValue(decimal value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Float);
    }

    public override void WriteValue(DateTime value)
    {
        base.WriteValue(value);
        // The node holds ConvertKind's result for arou(), not the value passed in.
        value = XmlDateTimeHelper.ConvertKind(value, arou());
        AddValue(value, JsonToken.Date);
    }

    public override void WriteValue(byte[] value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.Bytes);
    }

    public override void WriteValue(TimeSpan value)
    {
        // TimeSpan, Guid and Uri values are kept as objects but tagged as String tokens.
        base.WriteValue(value);
        AddValue(value, JsonToken.String);
    }

    public override void WriteValue(Guid value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.String);
    }

    public override void WriteValue(Uri value)
    {
        base.WriteValue(value);
        AddValue(value, JsonToken.String);
    }

    internal override void AppendToken(JsonReader reader, bool writeChildren, bool convertDates, bool writeComments)
    {
        var tokenReader = reader as TokenTreeReader;

        // The direct path needs a TokenTreeReader and all three flags true; any other case goes to
        // base.AppendToken.
        if (tokenReader != null & writeChildren & convertDates & writeComments)
        {
            // A reader that has not started (ajvr() is None) is advanced once; if ReadNext returns
            // false, nothing is appended.
            if (tokenReader.ajvr() == JsonToken.None && !tokenReader.ReadNext())
            {
                return;
            }

            // A Clone() of the reader's token is added, not the token itself.
            Node node = tokenReader.CurrentToken.Clone();

            if (parent != null)
            {
                parent.qoz(node);
                current = parent.dqdu;

                if (parent.Type == JsonTokenType.Property)
                {
                    parent = parent.dqdp;
                    arqe(JsonToken.Null);
                }
            }
            else
            {
                // Outside any container the node becomes current, and it fills root or value
                // according to its type only if neither has been set yet.
                current = node;

                if (root == null && value == null)
                {
                    root = node as ContainerItem;
                    value = node as OperandValue2;
                }
            }

            tokenReader.bpos();
            return;
        }

        base.AppendToken(reader, writeChildren, convertDates, writeComments);
    }
}
