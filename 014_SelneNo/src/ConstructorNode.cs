#nullable disable

using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Represents a JSON constructor.
/// </summary>
internal sealed class ConstructorNode : ContainerItem
{
    private string name;

    private readonly List<Node> _values = new List<Node>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructorNode"/> class.
    /// </summary>
    public ConstructorNode()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructorNode"/> class from another <see cref="ConstructorNode"/> object.
    /// </summary>
    /// <param name="other">A <see cref="ConstructorNode"/> object to copy from.</param>
    public ConstructorNode(ConstructorNode other) : base(other)
    {
        name = other.Name;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructorNode"/> class with the specified content.
    /// </summary>
    /// <param name="name">The constructor name.</param>
    /// <param name="content">The contents of the constructor.</param>
    public ConstructorNode(string name, params object[] content)
        : this(name, (object)content)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructorNode"/> class with the specified content.
    /// </summary>
    /// <param name="name">The constructor name.</param>
    /// <param name="content">The contents of the constructor.</param>
    public ConstructorNode(string name, object content)
        : this(name)
    {
        Add(content);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstructorNode"/> class with the specified name.
    /// </summary>
    /// <param name="name">The constructor name.</param>
    public ConstructorNode(string name)
    {
        // A null or empty name throws; the parameterless and copy constructors skip this check.
        if (name == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523557206));
        }

        if (name.Length == 0)
        {
            throw new ArgumentException(StringTable.GetString(1523557211), StringTable.GetString(1523557155));
        }

        this.name = name;
    }

    /// <summary>
    /// Gets the container's children tokens.
    /// </summary>
    /// <returns>The container's children tokens.</returns>
    protected override IList<Node> GetChildren()
    {
        return _values;
    }

    /// <summary>
    /// Matches by reference, not by value; null gives -1.
    /// </summary>
    internal override int IndexOfChild(Node item)
    {
        if (item == null)
        {
            return -1;
        }

        return ConstructorLookup.IndexOfReference<Node>(_values, item);
    }

    /// <summary>
    /// Takes the other constructor's name when it is non-null, then merges the children under the
    /// given settings.
    /// </summary>
    internal override void CopyFrom(object o, ComparisonSettings settings)
    {
        if (o is ConstructorNode j)
        {
            if (j.Name != null)
            {
                Name = j.Name;
            }

            ContainerItem.MergeItems(this, j, settings);
        }
    }

    /// <summary>
    /// Gets or sets the constructor name.
    /// </summary>
    /// <value>The constructor name.</value>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public override JsonTokenType Type
    {
        get { return JsonTokenType.Constructor; }
    }

    internal override bool IsEqualTo(Node t)
    {
        var other = t as ConstructorNode;

        return other != null
               && name == other.Name
               && ContentsEqual(other);
    }

    internal override Node Clone()
    {
        return new ConstructorNode(this);
    }

    /// <summary>
    /// Writes this token to a <see cref="JsonWriter"/>.
    /// </summary>
    /// <param name="writer">A <see cref="JsonWriter"/> into which this method will write.</param>
    /// <param name="converters">A collection of <see cref="JsonConverterBase"/> which will be used when writing the token.</param>
    public override void WriteTo(JsonWriter writer, params JsonConverterBase[] converters)
    {
        writer.WriteStartConstructor(name);

        // The count is read once; children must not change while writing.
        for (int i = 0, count = _values.Count; i < count; i++)
        {
            _values[i].WriteTo(writer, converters);
        }

        writer.WriteEndConstructor();
    }

    /// <summary>
    /// Gets the <see cref="Node"/> with the specified key.
    /// </summary>
    public override Node this[object key]
    {
        // Only int keys are accepted; other key types throw ArgumentException and a null key is
        // rejected.
        get
        {
            ArgumentGuard.RequireNotNull(key, StringTable.GetString(1522741932));

            if (key is int i)
            {
                return GetItem(i);
            }
            else
            {
                throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523557140), CultureInfo.InvariantCulture,
                    ObjectHelpers.FormatValue(key)));
            }
        }
        set
        {
            ArgumentGuard.RequireNotNull(key, StringTable.GetString(1522741932));

            if (key is int)
            {
                SetItem((int)key, value);
            }
            else
            {
                throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523557302), CultureInfo.InvariantCulture,
                    ObjectHelpers.FormatValue(key)));
            }
        }
    }

    /// <summary>
    /// Combines the name hash with the content hash; a null name counts as 0.
    /// </summary>
    internal override int ComputeHashCode()
    {
        return (name?.GetHashCode() ?? 0) ^ GetDeepHashCode();
    }

    /// <summary>
    /// Loads a <see cref="ConstructorNode"/> from a <see cref="JsonReader"/>.
    /// </summary>
    /// <param name="reader">A <see cref="JsonReader"/> that will be read for the content of the <see cref="ConstructorNode"/>.</param>
    /// <returns>A <see cref="ConstructorNode"/> that contains the JSON that was read from the specified <see cref="JsonReader"/>.</returns>
    public static ConstructorNode Load(JsonReader reader)
    {
        return Load(reader, null);
    }

    /// <summary>
    /// Loads a <see cref="ConstructorNode"/> from a <see cref="JsonReader"/>.
    /// </summary>
    /// <param name="reader">A <see cref="JsonReader"/> that will be read for the content of the <see cref="ConstructorNode"/>.</param>
    /// <param name="settings">The <see cref="DisplayOptions"/> used to load the JSON. 
    /// If this is <c>null</c>, default load settings will be used.</param>
    /// <returns>A <see cref="ConstructorNode"/> that contains the JSON that was read from the specified <see cref="JsonReader"/>.</returns>
    public static ConstructorNode Load(JsonReader reader, DisplayOptions settings)
    {
        // An unstarted reader is advanced once; an empty reader throws.
        if (reader.TokenType() == Newtonsoft.Json.JsonToken.None && !reader.Read())
        {
            throw global::Newtonsoft.Json.JsonReaderException.Create(reader, StringTable.GetString(1523556949));
        }

        reader.MoveToContent();

        // After skipping comments, the current token must start a constructor.
        if (reader.TokenType() != Newtonsoft.Json.JsonToken.StartConstructor)
        {
            throw global::Newtonsoft.Json.JsonReaderException.Create(reader, StringHelper.Format(StringTable.GetString(1523556903), CultureInfo.InvariantCulture, reader.TokenType()));
        }

        // The reader's value is cast to string, so an empty or null name throws in the
        // constructor.
        var constructor = new ConstructorNode((string)reader.Value());
        constructor.SetLineInfo((object)reader as IFlagSet, settings);

        constructor.ReadTokenFrom(reader, settings);

        return constructor;
    }

}
