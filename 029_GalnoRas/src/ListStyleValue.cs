/*
 * Holds the three parts of the list-style shorthand (type, image and position) and turns them into
 * CSS text. CssValue and Serialize pick one form: the type alone when all parts are initial;
 * otherwise the image URL when an image is set, or else the type. In the non-initial forms the
 * position follows only when it is not initial. Equality compares the three parts with their own
 * == operators, and each setter validates its argument before replacing the part.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Represents a combined value of "list-style-type", "list-style-image" and "list-style-position".
/// </summary>
internal sealed class ListStyleValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ListStyleValue>
{
    public const string Name = "list-style";

    /// <summary>
    /// _style starts as null before a constructor runs. Both constructors assign it, and
    /// SetListStyleType refuses null.
    /// </summary>
    ListStyleType _style = null;
    ListStyleImageValue _image;
    ListStylePosition _position;

    ListStyleValue()
    {
        _style = ListStyleType.FromKeyword(ListStyleType.ListStyleKeyword.None);
        _image = ListStyleImageValue.CreateNone();
        _position = ListStylePosition.Outside;
    }

    ListStyleValue(ListStyleType type, ListStyleImageValue image, ListStylePosition position)
    {
        _style = type;
        _image = image;
        _position = position;
    }

    public static readonly ListStyleValue DefaultStyle = new ListStyleValue(ListStyleType.Inherit, ListStyleImageValue.Initial, ListStylePosition.Initial);
    public static readonly ListStyleValue AlternateStyle = new ListStyleValue(ListStyleType.Unset, ListStyleImageValue.Inherit, ListStylePosition.Inherit);
    public static readonly ListStyleValue CompactStyle = new ListStyleValue(ListStyleType.Revert, ListStyleImageValue.Unset, ListStylePosition.Unset);

    public string CssName
    {
        get { return StringTable.Lookup(678582502); }
    }

    public bool HasContent
    {
        get { return true; }
    }

    public ValueKind2 ValueType
    {
        get { return ValueKind2.Shorthand; }
    }

    /// <summary>
    /// This is false whenever the type or image is null, so such a value never takes the initial
    /// branches of CssValue or Serialize.
    /// </summary>
    public bool IsInitial
    {
        get { return _style != null && _style.IsInitial && _image != null && _image.IsInitial && _position.IsInitial; }
    }

    public bool IsSpecified
    {
        get { return _style != null && _style.IsSpecified && _image != null && _image.IsSpecified && _position.IsSpecified; }
    }

    public ListStyleType GetListStyleType()
    {
        return _style;
    }

    public void SetListStyleType(ListStyleType value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.Lookup(678582517));

        _style = value;
    }

    public ListStyleImageValue GetListStyleImage()
    {
        return _image;
    }

    public void SetListStyleImage(ListStyleImageValue value)
    {
        if (value == null)
            throw new ArgumentNullException(StringTable.Lookup(678582466));

        _image = value;
    }

    public ListStylePosition GetListStylePosition()
    {
        return _position;
    }

    public void SetListStylePosition(ListStylePosition value)
    {
        if (value.IsSpecified)
            throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574092)), StringTable.Lookup(678582495));

        _position = value;
    }

    /// <summary>
    /// Example: with no image, a type and a non-initial position, the text is the type's CssValue,
    /// then a separator string, then the position's CssValue. When an image is set, the image text
    /// replaces the type text; the two are not joined.
    /// </summary>
    public string CssValue
    {
        get
        {
            if (IsInitial)
            {
                return _style.CssValue;
            }

            string text;
            // A null result from GetImage() marks that no image is set. _image itself must not be
            // null here, because GetImage is called on it.
            if (_image.GetImage() == null)
            {
                text = _style.CssValue;
            }
            else
            {
                text = _image.CssValue;
            }

            if (!_position.IsInitial)
            {
                text = string.Concat(text, StringTable.Lookup(678437205), _position.CssValue);
            }
            return text;
        }
    }

    /// <summary>
    /// Collects the output of the writer overload through a StringWriter over a StringBuilder, so
    /// both overloads emit the same text.
    /// </summary>
    public string Serialize(LayoutState state)
    {
        var builder = new StringBuilder();
        using (var writer = new StringWriter(builder))
        {
            Serialize(state, writer);
        }
        return builder.ToString();
    }

    /// <summary>
    /// There are four branches: initial, image set, keyword type, and any other type. The first
    /// three write a single name-value declaration, with a leading tab and a trailing line break
    /// when the state is compact. The last hands off to the type and position serializers and adds
    /// no indentation of its own.
    /// </summary>
    public void Serialize(LayoutState state, TextWriter writer)
    {
        if (IsInitial)
        {
            if (state.GetIsCompact())
            {
                writer.Write('\t');
            }
            writer.Write(StringTable.Lookup(678582502));
            writer.Write(StringTable.Lookup(678474366));
            writer.Write(CssValue);
            writer.Write(StringTable.Lookup(678561324));
            if (state.GetIsCompact())
            {
                writer.WriteLine();
            }
        }
        else if (_image.GetImage() != null)
        {
            if (state.GetIsCompact())
            {
                writer.Write('\t');
            }
            writer.Write(StringTable.Lookup(678582502));
            writer.Write(StringTable.Lookup(678474366));
            writer.Write(StringTable.Lookup(678475540));
            // The URL is resolved through the header layout and is enclosed on both sides by the
            // same character, taken from the state's cached format.
            writer.Write((char)state.GetCachedFormat());
            string url = state.GetHeaderLayout().ResolveUrl(_image.GetImage());
            writer.Write(url);
            writer.Write((char)state.GetCachedFormat());
            writer.Write(StringTable.Lookup(678439669));
            if (!_position.IsInitial)
            {
                writer.Write(string.Concat(StringTable.Lookup(678437205), _position.CssValue));
            }
            writer.Write(StringTable.Lookup(678561324));
            if (state.GetIsCompact())
            {
                writer.WriteLine();
            }
        }
        else if (_style.IsKeywordKind())
        {
            if (state.GetIsCompact())
            {
                writer.Write('\t');
            }
            writer.Write(StringTable.Lookup(678582502));
            writer.Write(StringTable.Lookup(678474366));
            writer.Write(_style.CssValue);
            if (!_position.IsInitial)
            {
                writer.Write(string.Concat(StringTable.Lookup(678437205), _position.CssValue));
            }
            writer.Write(StringTable.Lookup(678561324));
            if (state.GetIsCompact())
            {
                writer.WriteLine();
            }
        }
        else
        {
            _style.Serialize(state, writer);
            if (!_position.IsInitial)
            {
                _position.Serialize(state, writer);
            }
        }
    }

    /// <summary>
    /// The reference checks come first, so two nulls compare equal and a single null compares
    /// unequal without any field being read.
    /// </summary>
    static bool AreEqual(ListStyleValue first, ListStyleValue second)
    {
        if (object.ReferenceEquals(first, second))
            return true;

        if (object.ReferenceEquals(second, null))
            return false;

        if (object.ReferenceEquals(first, null))
            return false;

        return first._style == second._style && first._image == second._image && first._position == second._position;
    }

    public bool Equals(ListStyleValue other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Routes through Equals(object), so an ITextNode that is not a ListStyleValue gives false.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        return AreEqual(this, obj as ListStyleValue);
    }

    public static bool operator ==(ListStyleValue type1, ListStyleValue type2)
    {
        return AreEqual(type1, type2);
    }

    public static bool operator !=(ListStyleValue type1, ListStyleValue type2)
    {
        return !AreEqual(type1, type2);
    }

    /// <summary>
    /// Unlike the shared static instances, each call returns a new object, so its setters change no
    /// other user's value.
    /// </summary>
    public static ListStyleValue CreateDefault()
    {
        return new ListStyleValue();
    }
}
