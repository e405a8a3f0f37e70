/*
 * Builds an in-memory node tree as a JsonWriter receives values. When the outermost container
 * closes, it hands the finished root to the wrapped jfb writer. A start call opens a container
 * that becomes the current parent, each value becomes a token attached to that parent through
 * AddToken, and WriteEnd moves the parent back up. The value overrides call the base method before
 * adding a token. WriteRaw, WriteRawValue, WriteComment and WriteProcessingInstruction always
 * throw.
 */
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Builds a token tree from the values written to it.
/// </summary>
internal sealed class JsonTreeWriter : JsonWriter
{
    /// <summary>
    /// Receives the root, Flush and Close calls; both constructors wrap a BinaryWriter in it.
    /// </summary>
    private readonly jfb writer;
    /// <summary>
    /// Set once, when the first container arrives with no parent.
    /// </summary>
    private NodeBase root;
    /// <summary>
    /// Container the next token joins; null until the first container is written.
    /// </summary>
    private NodeBase parent;
    /// <summary>
    /// Set by WritePropertyName and consumed by the next token added to an ItemList4 parent, which
    /// then clears it.
    /// </summary>
    private string propertyName;

    /// <summary>
    /// Initializes a new instance using the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public JsonTreeWriter(Stream stream)
    {
        // Both constructors reject a null argument before wrapping it.
        ArgumentGuard.RequireNotNull(stream, StringTable.GetString(1522933020));

        this.writer = new jfb(new BinaryWriter(stream));
    }

    /// <summary>
    /// Initializes a new instance using the specified <see cref="BinaryWriter"/>.
    /// </summary>
    /// <param name="writer">The binary writer.</param>
    public JsonTreeWriter(BinaryWriter writer)
    {
        ArgumentGuard.RequireNotNull(writer, StringTable.GetString(1523550812));

        this.writer = new jfb(writer);
    }

    public DateTimeKind GetDateTimeKind()
    {
        return this.writer.ckgg();
    }

    public void SetDateTimeKind(DateTimeKind value)
    {
        this.writer.ckgh(value);
    }

    public override void Flush()
    {
        this.writer.ckgi();
    }

    /// <summary>
    /// Writes the end.
    /// </summary>
    /// <param name="token">The token.</param>
    protected override void WriteEnd(Newtonsoft.Json.JsonToken token)
    {
        base.WriteEnd(token);

        this.RemoveParent();
        // The tree goes to ckgk only when arom returns zero after the parent has moved up.
        if (this.arom() == 0)
        {
            this.writer.ckgk(this.root);
        }
    }

    public override void WriteRaw(string json)
    {
        throw JsonPathException.Create(this, StringTable.GetString(1523550787), null);
    }

    public override void WriteComment(string text)
    {
        throw JsonPathException.Create(this, StringTable.GetString(1523550762), null);
    }

    public override void WriteProcessingInstruction(string name)
    {
        throw JsonPathException.Create(this, StringTable.GetString(1523550969), null);
    }

    public override void WriteRawValue(string json)
    {
        throw JsonPathException.Create(this, StringTable.GetString(1523550969), null);
    }

    public override void WriteStartObject()
    {
        base.WriteStartObject();

        // AddParent attaches the new container to the current parent before making it the parent,
        // so nesting follows the call order.
        this.AddParent(new NodeCollection());
    }

    public override void WriteStartArray()
    {
        base.WriteStartArray();
        this.AddParent(new ItemList4());
    }

    /// <summary>
    /// Writes the property name of a name/value pair.
    /// </summary>
    /// <param name="name">The name of the property.</param>
    public override void WritePropertyName(string name)
    {
        base.WritePropertyName(name);
        this.propertyName = name;
    }

    public override void Close()
    {
        base.Close();
        if (this.aroi())
        {
            // The jfb writer is closed only when aroi returns true.
            this.writer?.ckgj();
        }
    }

    private void AddParent(NodeBase container)
    {
        this.AddToken(container);
        this.parent = container;
    }
    private void RemoveParent()
    {
        // Called once for each closed container, after base.WriteEnd.
        this.parent = this.parent.GetParent();
    }
    private void AddValue(object value, BsonType type)
    {
        this.AddToken(new Binding(value, type));
    }

    /// <summary>
    /// Adds the token.
    /// </summary>
    /// <param name="token">The token.</param>
    internal void AddToken(NodeBase token)
    {
        if (this.parent != null)
        {
            // An ItemList4 parent stores the token under the pending property name. Any other
            // parent is cast to NodeCollection.
            var list = this.parent as ItemList4;
            if (list != null)
            {
                list.AddEntry(this.propertyName, token);
                this.propertyName = null;
            }
            else
            {
                ((NodeCollection)this.parent).Add(token);
            }
        }
        else
        {
            // With no parent yet, only an Object or Array token may start the tree; a top-level
            // scalar throws with its type in the message. The accepted token becomes both root and
            // parent.
            if (token.Evaluate() != BsonType.Object && token.Evaluate() != BsonType.Array)
            {
                throw JsonPathException.Create(this, StringHelper.Format(StringTable.GetString(1523550916), CultureInfo.InvariantCulture, token.Evaluate()), null);
            }

            this.parent = token;
            this.root = token;
        }
    }

    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    public override void WriteNull()
    {
        base.WriteNull();
        // Null and undefined reuse shared PrimitiveValue instances.
        this.AddToken(PrimitiveValue.buaw);
    }

    public override void WriteUndefined()
    {
        base.WriteUndefined();
        this.AddToken(PrimitiveValue.buax);
    }

    public override void WriteValue(string value)
    {
        base.WriteValue(value);
        // A null string is stored the same way as WriteNull.
        if (value == null)
        {
            this.AddToken(PrimitiveValue.buaw);
        }
        else
        {
            this.AddToken(new PixelBuffer(value, true));
        }
    }

    public override void WriteValue(int value)
    {
        base.WriteValue(value);
        // Whole-number kinds up to int size map to Integer, long and ulong to Long, and float,
        // double and decimal to Number.
        this.AddValue(value, BsonType.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(uint value)
    {
        // The check runs before the base call, so neither the base nor the tree sees the value.
        // Example: 3000000000 exceeds 2147483647 and throws.
        if (value > int.MaxValue)
        {
            throw JsonPathException.Create(this, StringTable.GetString(1523550860), null);
        }

        base.WriteValue(value);
        this.AddValue(value, BsonType.Integer);
    }

    public override void WriteValue(long value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Long);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ulong value)
    {
        // Values above long.MaxValue throw the same way before anything is written.
        if (value > long.MaxValue)
        {
            throw JsonPathException.Create(this, StringTable.GetString(1523549481), null);
        }

        base.WriteValue(value);
        this.AddValue(value, BsonType.Long);
    }

    public override void WriteValue(float value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Number);
    }

    public override void WriteValue(double value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Number);
    }

    public override void WriteValue(bool value)
    {
        base.WriteValue(value);
        // Booleans reuse two shared BooleanValue instances.
        this.AddToken(value ? BooleanValue.awhd : BooleanValue.FalseValue);
    }

    public override void WriteValue(short value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ushort value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Integer);
    }

    public override void WriteValue(char value)
    {
        base.WriteValue(value);
        // Stored as a one-character string formatted with the invariant culture.
        string text = value.ToString(CultureInfo.InvariantCulture);
        this.AddToken(new PixelBuffer(text, true));
    }

    public override void WriteValue(byte value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(sbyte value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Integer);
    }

    public override void WriteValue(decimal value)
    {
        base.WriteValue(value);
        this.AddValue(value, BsonType.Number);
    }

    /// <summary>
    /// Writes any <see cref="DateTime"/> value.
    /// </summary>
    /// <param name="value">The value.</param>
    public override void WriteValue(DateTime value)
    {
        base.WriteValue(value);
        // The date is passed through krb.cude with arou before it is stored.
        value = krb.cude(value, this.arou());
        this.AddValue(value, BsonType.Date);
    }

    public override void WriteValue(byte[] value)
    {
        // A null array goes through WriteNull, which makes its own base call.
        if (value == null)
        {
            this.WriteNull();
            return;
        }

        base.WriteValue(value);
        this.AddToken(new BinaryContent(value, ImageHeader4.Binary));
    }

    /// <summary>
    /// Writes any <see cref="Guid"/> value.
    /// </summary>
    /// <param name="value">The value.</param>
    public override void WriteValue(Guid value)
    {
        base.WriteValue(value);
        // Stored as the 16 bytes from ToByteArray, tagged Uuid.
        this.AddToken(new BinaryContent(value.ToByteArray(), ImageHeader4.Uuid));
    }

    public override void WriteValue(TimeSpan value)
    {
        base.WriteValue(value);
        // Stored as text in TimeSpan's default ToString form.
        this.AddToken(new PixelBuffer(value.ToString(), true));
    }

    public override void WriteValue(Uri value)
    {
        if (value == null)
        {
            this.WriteNull();
            return;
        }

        base.WriteValue(value);
        this.AddToken(new PixelBuffer(value.ToString(), true));
    }

    /// <summary>
    /// Writes the object id.
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteObjectId(byte[] value)
    {
        ArgumentGuard.RequireNotNull(value, StringTable.GetString(1522930929));

        // Requires exactly 12 bytes; arpz is called in place of a base WriteValue.
        if (value.Length != 12)
        {
            throw JsonPathException.Create(this, StringTable.GetString(1523549642), null);
        }

        this.arpz(Newtonsoft.Json.JsonToken.Undefined, null);
        this.AddValue(value, BsonType.Oid);
    }

    /// <summary>
    /// Writes the regular expression.
    /// </summary>
    /// <param name="pattern">The pattern.</param>
    /// <param name="options">The options.</param>
    public void WriteRegex(string pattern, string options)
    {
        // Only the pattern is checked for null; options are passed on as given.
        ArgumentGuard.RequireNotNull(pattern, StringTable.GetString(1522945700));

        this.arpz(Newtonsoft.Json.JsonToken.Undefined, null);
        this.AddToken(new RegexPatternPair(pattern, options));
    }
}
