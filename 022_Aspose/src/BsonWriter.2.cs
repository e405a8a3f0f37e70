/*
 * A JsonWriter that builds an in-memory node tree and hands the root to the AmfWriter once the
 * outermost container closes. Each write first calls the base method to advance the JSON writer
 * state, then AddToken attaches a node to the current parent: into an object under the pending
 * property name, or appended to an array. Start calls open a container and make it the parent;
 * WriteEndToken moves the parent back up and writes the whole root when GetTop returns 0. Raw
 * JSON, raw values, comments and whitespace are rejected with an error.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Globalization;
internal sealed class BsonWriter : JsonWriter
{
    private readonly AmfWriter writer;

    /// <summary>
    /// Set by the first token added while there is no parent; it is what gets written when the
    /// outermost container ends.
    /// </summary>
    private NodeBase root;

    /// <summary>
    /// The container that receives the next token.
    /// </summary>
    private NodeBase parent;

    /// <summary>
    /// Stored by WritePropertyName and cleared as soon as the next token is added to an object.
    /// </summary>
    private string propertyName;
    public BsonWriter(Stream stream)
    {
        ArgumentCheck.NotNull(stream, StringTable.DecodeString(2109500411));
        writer = new AmfWriter(new BinaryWriter(stream));
    }

    public BsonWriter(BinaryWriter binaryWriter)
    {
        ArgumentCheck.NotNull(binaryWriter, StringTable.DecodeString(2109242384));
        writer = new AmfWriter(binaryWriter);
    }

    /// <summary>
    /// The date kind is held by the AmfWriter, not by this class.
    /// </summary>
    public DateTimeKind GetDateTimeKind()
    {
        return writer.GetDateKind();
    }

    public void SetDateTimeKind(DateTimeKind kind)
    {
        writer.SetDateKind(kind);
    }

    public override void Flush()
    {
        writer.Flush();
    }

    protected override void WriteEndToken(JsonToken token)
    {
        // The base call runs first so GetTop reflects the closed container before deciding whether
        // to emit the root.
        base.WriteEndToken(token);
        RemoveParent();
        if (GetTop() == 0)
        {
            writer.WriteValue(root);
        }
    }

    public override void WriteRaw(string json)
    {
        throw JsonSerializationError.Create(this, StringTable.DecodeString(2109242397), null);
    }

    public override void WriteRawValue(string json)
    {
        throw JsonSerializationError.Create(this, StringTable.DecodeString(2109242410), null);
    }

    public override void WriteComment(string text)
    {
        throw JsonSerializationError.Create(this, StringTable.DecodeString(2109242487), null);
    }

    public override void WriteWhitespace(string ws)
    {
        throw JsonSerializationError.Create(this, StringTable.DecodeString(2109242487), null);
    }

    public override void WriteStartArray()
    {
        base.WriteStartArray();
        // AddParent attaches the new container to the current parent (or makes it the root) before
        // making it the new parent.
        AddParent(new NodeCollection());
    }

    public override void WriteStartObject()
    {
        base.WriteStartObject();
        AddParent(new NamedItemCollection2());
    }

    public override void WritePropertyName(string name)
    {
        base.WritePropertyName(name);
        propertyName = name;
    }

    public override void WriteEnd()
    {
        base.WriteEnd();
        // The underlying writer is closed only when the outermost container ends and
        // ShouldCloseOutput is true.
        if (ShouldCloseOutput() && GetTop() == 0)
        {
            writer?.Close();
        }
    }

    private void AddParent(NodeBase container)
    {
        AddToken(container);
        parent = container;
    }

    private void RemoveParent()
    {
        parent = parent.GetParent();
    }

    private void AddValue(object value, ValueKind2 kind)
    {
        AddToken(new TypedValueBase(value, kind));
    }

    internal void AddToken(NodeBase token)
    {
        if (parent != null)
        {
            if (parent is NamedItemCollection2)
            {
                ((NamedItemCollection2)parent).AddEntry(propertyName, token);
                propertyName = null;
                return;
            }

            ((NodeCollection)parent).AddChild(token);
            return;
        }

        // With no parent only an object or array may start the document; e.g. WriteValue(5) before
        // any WriteStartObject throws here.
        if (token.BuildResult() != ValueKind2.Object && token.BuildResult() != ValueKind2.Array)
        {
            throw JsonSerializationError.Create(this, KeyComparisons.Format(StringTable.DecodeString(2109240216), CultureInfo.InvariantCulture, token.BuildResult()), null);
        }

        parent = token;
        root = token;
    }

    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    public override void WriteNull()
    {
        base.WriteNull();
        AddToken(ConstantValue.Null);
    }

    public override void WriteUndefined()
    {
        base.WriteUndefined();
        AddToken(ConstantValue.Undefined);
    }

    public override void WriteString(string value)
    {
        base.WriteString(value);
        // A null string is stored as the shared null constant rather than as a string node.
        AddToken(value == null ? (NodeBase)ConstantValue.Null : new StringItem(value, true));
    }

    public override void WriteValue(int value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(uint value)
    {
        // Values above 2147483647 throw, so every uint stored with the Integer kind is in int
        // range; e.g. 3000000000 throws.
        if (value > 2147483647)
        {
            throw JsonSerializationError.Create(this, StringTable.DecodeString(2109240256), null);
        }

        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    public override void WriteValue(long value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Long);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ulong value)
    {
        // Values above long.MaxValue throw, so every ulong stored with the Long kind is in long
        // range.
        if (value > 9223372036854775807)
        {
            throw JsonSerializationError.Create(this, StringTable.DecodeString(2109240103), null);
        }

        base.WriteValue(value);
        AddValue(value, ValueKind2.Long);
    }

    public override void WriteValue(float value)
    {
        base.WriteValue(value);
        // Float, double and decimal are all stored with the Float kind.
        AddValue(value, ValueKind2.Float);
    }

    public override void WriteValue(double value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Float);
    }

    public override void WriteValue(bool value)
    {
        base.WriteValue(value);
        // Booleans reuse the shared true and false constants instead of allocating a node.
        AddToken(value ? BoolValueType.TrueValue : BoolValueType.FalseValue);
    }

    public override void WriteValue(short value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ushort value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    public override void WriteValue(char value)
    {
        base.WriteValue(value);
        string text = null;
        // A char is stored as a one-character string.
        text = value.ToString(CultureInfo.InvariantCulture);
        AddToken(new StringItem(text, true));
    }

    public override void WriteValue(byte value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(sbyte value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Integer);
    }

    public override void WriteValue(decimal value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind2.Float);
    }

    public override void WriteValue(DateTime value)
    {
        base.WriteValue(value);
        // The date is normalized using the writer's DateTimeZoneHandling before it is stored.
        value = DateFormatter.NormalizeToKind(value, GetDateTimeZoneHandling());
        AddValue(value, ValueKind2.Date);
    }

    public override void WriteValue(byte[] value)
    {
        // A null array goes through WriteNull and becomes a null token.
        if (value == null)
        {
            WriteNull();
            return;
        }

        base.WriteValue(value);
        AddToken(new BinaryResourceBlock(value, BinaryType.Default));
    }

    public override void WriteValue(Guid value)
    {
        base.WriteValue(value);
        // A Guid is stored as the bytes from ToByteArray, tagged with the GuidBigEndian binary
        // type.
        AddToken(new BinaryResourceBlock(value.ToByteArray(), BinaryType.GuidBigEndian));
    }

    public override void WriteValue(TimeSpan value)
    {
        base.WriteValue(value);
        // A TimeSpan is stored as its default string form, e.g. "01:30:00".
        AddToken(new StringItem(value.ToString(), true));
    }

    public override void WriteValue(Uri value)
    {
        if (value == null)
        {
            WriteNull();
            return;
        }

        base.WriteValue(value);
        AddToken(new StringItem(value.ToString(), true));
    }

    public void WriteBinary(byte[] value)
    {
        ArgumentCheck.NotNull(value, StringTable.DecodeString(2109497878));
        // Exactly 12 bytes are required; the bytes are stored with the ObjectId kind.
        if (value.Length != 12)
        {
            throw JsonSerializationError.Create(this, StringTable.DecodeString(2109239946), null);
        }

        // UpdateState advances the base writer state for this token, since no base WriteValue call
        // covers it.
        UpdateState(JsonToken.Undefined, null);
        AddValue(value, ValueKind2.ObjectId);
    }

    public void WriteRegex(string pattern, string options)
    {
        ArgumentCheck.NotNull(pattern, StringTable.DecodeString(2109239982));
        UpdateState(JsonToken.Undefined, null);
        AddToken(new RegexFilterRule(pattern, options));
    }
}
