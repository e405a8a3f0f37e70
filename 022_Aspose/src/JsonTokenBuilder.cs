/*
 * Builds an in-memory token tree from JSON writer calls. Each start call first lets the base
 * writer check and track its state, then creates a container and pushes it with AddParent.
 * AddParent attaches the container to the current one or makes it the root. End calls pop with
 * RemoveParent. Property names are pushed as containers too: once a value, or a closed container,
 * lands in one, the builder steps back to the object that holds the property. Scalar writes wrap
 * the value in a TypedValue after the base call. GetToken returns the root container, or a lone
 * root value if no container was ever opened.
 */
using System;
using System.Globalization;

using Newtonsoft.Json;

/// <summary>
/// Represents a writer that builds a token tree from the written JSON data.
/// </summary>
internal sealed partial class JsonTokenBuilder : JsonWriter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="JsonTokenBuilder"/> class writing to the given container.
    /// </summary>
    /// <param name="container">The container being written to.</param>
    public JsonTokenBuilder(ContainerToken container)
    {
        // A null container is rejected up front, so the tree always has a root when this
        // constructor is used.
        ArgumentCheck.NotNull(container, "container");

        // Setting both fields makes later writes go into the supplied container instead of
        // creating a new root.
        rootContainer = container;
        currentContainer = container;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonTokenBuilder"/> class.
    /// </summary>
    public JsonTokenBuilder()
    {
    }

    /// <summary>
    /// Returns the token most recently added, or the container most recently closed.
    /// </summary>
    public EnumerationItem GetLastToken()
    {
        return lastToken;
    }

    /// <summary>
    /// Gets the token being written.
    /// </summary>
    /// <returns>The token being written.</returns>
    public EnumerationItem GetToken()
    {
        // A root container takes precedence. A bare root value is returned only when nothing was
        // ever opened, for example after a single WriteValue(5).
        if (rootContainer != null)
        {
            return rootContainer;
        }

        return rootValue;
    }

    public override void WriteEndObject()
    {
    }

    public override void WriteEndArray()
    {
        base.WriteEndArray();
    }

    public override void WriteStartObject()
    {
        base.WriteStartObject();
        // The base call runs first so that an invalid writer state throws before any node is added
        // to the tree.
        AddParent(new JsonObjectNode());
    }

    /// <summary>
    /// With no current container, the new container becomes the root. Either way it becomes both
    /// the current container and the last token, so the next writes go inside it.
    /// </summary>
    private void AddParent(ContainerToken container)
    {
        if (currentContainer == null)
        {
            rootContainer = container;
        }
        else
        {
            currentContainer.AddChild(container);
        }

        currentContainer = container;
        lastToken = container;
    }

    /// <summary>
    /// Pops one level and records the closed container as the last token. If the parent is a
    /// property, it pops again. For {"a":{}}, closing the inner object moves to the outer object,
    /// not to property "a".
    /// </summary>
    private void RemoveParent()
    {
        lastToken = currentContainer;
        currentContainer = ((EnumerationItem)currentContainer).Parent;

        if (currentContainer != null && currentContainer.Type == ValueKind4.Property)
        {
            currentContainer = ((EnumerationItem)currentContainer).Parent;
        }
    }

    public override void WriteStartArray()
    {
        base.WriteStartArray();
        AddParent(new ArrayContainer());
    }

    public override void WriteStartConstructor(string name)
    {
        base.WriteStartConstructor(name);
        AddParent(new ConstructorContainer(name));
    }

    protected override void WriteEnd(JsonToken token)
    {
        // The token argument is ignored. Every end token, whichever kind it is, pops exactly one
        // container level through RemoveParent.
        RemoveParent();
    }

    public override void WritePropertyName(string name)
    {
        // Removes any earlier property with the same name, so a repeated name in one object keeps
        // only the latest value.
        var propertyParent = currentContainer as JsonObjectNode;
        if (propertyParent != null)
        {
            propertyParent.Remove(name);
        }

        // The property is pushed before the base call, so the next value written lands inside it.
        AddParent(new JsonProperty(name));
        base.WritePropertyName(name);
    }

    private void AddValue(object value, ValueKind4 kind, JsonToken token)
    {
        AddValue(new TypedValue(value, kind), token);
    }

    /// <summary>
    /// A value goes into the current container through TryAdd. If it is accepted under a property,
    /// the builder steps back to the object so the next property name is added there. With no
    /// container, the value becomes the root value.
    /// </summary>
    internal void AddValue(TypedValue value, JsonToken token)
    {
        if (currentContainer != null)
        {
            if (currentContainer.TryAdd(value))
            {
                lastToken = currentContainer.Last;
                if (currentContainer.Type == ValueKind4.Property)
                {
                    currentContainer = ((EnumerationItem)currentContainer).Parent;
                }
            }
        }
        else
        {
            // A null value is stored as an explicit null token, so GetToken never returns null
            // after a root value has been written.
            rootValue = value ?? TypedValue.CreateNull();
            lastToken = rootValue;
        }
    }

    public override void WriteValue(object value)
    {
        base.WriteValue(value);
    }

    public override void WriteNull()
    {
        base.WriteNull();
        AddValue(TypedValue.CreateNull(), JsonToken.Null);
    }

    public override void WriteUndefined()
    {
        base.WriteUndefined();
        AddValue(TypedValue.CreateUndefined(), JsonToken.Undefined);
    }

    public override void WriteRaw(string json)
    {
        base.WriteRaw(json);
        AddValue(new RawStringValue(json), JsonToken.Raw);
    }

    public override void WriteComment(string text)
    {
        base.WriteComment(text);
        AddValue(TypedValue.CreateComment(text), JsonToken.Comment);
    }

    public override void WriteValue(string value)
    {
        // A null string is written as a JSON null token, not as a string value.
        if (value == null)
        {
            WriteNull();
            return;
        }

        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.String);
    }

    public override void WriteValue(int value)
    {
        base.WriteValue(value);
        // The int, uint, short, ushort, byte and sbyte overloads all store the boxed value with an
        // explicit Integer kind. The long, ulong and floating overloads let the TypedValue
        // constructor pick the kind.
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(uint value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    public override void WriteValue(long value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ulong value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Integer);
    }

    public override void WriteValue(float value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Float);
    }

    public override void WriteValue(double value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Float);
    }

    public override void WriteValue(bool value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Boolean);
    }

    public override void WriteValue(short value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(ushort value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    public override void WriteValue(char value)
    {
        base.WriteValue(value);
        // A char is stored as a one-character string, formatted with the invariant culture.
        string text = value.ToString(CultureInfo.InvariantCulture);
        AddValue(new TypedValue(text), JsonToken.String);
    }

    public override void WriteValue(byte value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    [CLSCompliant(false)]
    public override void WriteValue(sbyte value)
    {
        base.WriteValue(value);
        AddValue(value, ValueKind4.Integer, JsonToken.Integer);
    }

    public override void WriteValue(decimal value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.Float);
    }

    public override void WriteValue(DateTime value)
    {
        base.WriteValue(value);
        // The date is normalized to the writer's date time zone handling before it is stored, so
        // the tree holds the adjusted value.
        value = DateFormatter.NormalizeToKind(value, GetDateTimeZoneHandling());
        AddValue(new TypedValue(value), JsonToken.Date);
    }

    public override void WriteValue(byte[] value)
    {
        base.WriteValue(value);
        // The byte array is tagged as the Bytes kind explicitly, not inferred.
        AddValue(new TypedValue(value, ValueKind4.Bytes), JsonToken.Bytes);
    }

    public override void WriteValue(TimeSpan value)
    {
        base.WriteValue(value);
        // The TimeSpan, Guid and Uri overloads keep the typed object in the tree but report a
        // String token.
        AddValue(new TypedValue(value), JsonToken.String);
    }

    public override void WriteValue(Guid value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.String);
    }

    public override void WriteValue(Uri value)
    {
        base.WriteValue(value);
        AddValue(new TypedValue(value), JsonToken.String);
    }

    /// <summary>
    /// Fast path: when the reader walks an existing token tree and all three flags are set, the
    /// reader's current token is cloned into this tree whole, instead of replaying one event per
    /// node. Any other reader or flag combination uses the base replay.
    /// </summary>
    internal override void WriteToken(JsonReader reader, bool writeChildren, bool writeDateConstructorAsDate, bool writeComments)
    {
        var tokenReader = reader as ContainerTokenWrapper;
        if (tokenReader != null && writeChildren && writeDateConstructorAsDate && writeComments)
        {
            // A reader that has not started yet is advanced once. If there is nothing to read,
            // nothing is written.
            if (((JsonReader)tokenReader).GetTokenType() == JsonToken.None && !((JsonReader)tokenReader).Read())
            {
                return;
            }

            // The clone is made with a null parent, so it can be attached here without staying
            // linked to the source tree.
            EnumerationItem clone = tokenReader.CurrentToken.CloneToken(null);
            if (currentContainer != null)
            {
                currentContainer.Add(clone);
                lastToken = currentContainer.Last;
                if (currentContainer.Type == ValueKind4.Property)
                {
                    // After filling a property, the builder steps back to the object. The base
                    // writer is then told that a value was written, so its state moves past the
                    // property name.
                    currentContainer = ((EnumerationItem)currentContainer).Parent;
                    InternalWriteValue(JsonToken.Null);
                }
            }
            else
            {
                lastToken = clone;
                // Outside any container, the clone becomes the root only if no root exists yet. It
                // is stored as a container or as a value depending on its runtime type.
                if (rootContainer == null && rootValue == null)
                {
                    rootContainer = clone as ContainerToken;
                    rootValue = clone as TypedValue;
                }
            }

            // Skip moves the reader past the token and its children, which were all copied by the
            // clone.
            tokenReader.Skip();
            return;
        }

        base.WriteToken(reader, writeChildren, writeDateConstructorAsDate, writeComments);
    }
}
