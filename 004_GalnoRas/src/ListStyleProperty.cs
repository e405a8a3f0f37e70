using System;
using System.IO;

/// <summary>
/// Contains the properties specifying how list-item markers are drawn in lists.
/// The object can specify a list-style in the list-style-type, list-style-image,
/// and/or list-style-position.
/// </summary>
/// <seealso cref="ListStyleType2"/>
/// <seealso cref="ListStyleImage2"/>
/// <seealso cref="ListStylePosition2"/>
internal sealed class ListStyleProperty : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ListStyleProperty>
{

    /// <summary>
    /// The name of this property.
    /// </summary>
    public const string Name = "list-style";

    private ListStyleType2 listStyleType;
    private ListStyleImage2 listStyleImage;
    private ListStylePosition2 listStylePosition;

    /// <summary>
    /// Starts from the CSS initial values: disc, no image, outside.
    /// </summary>
    private ListStyleProperty()
    {
        listStyleType = ListStyleType2.FromKeyword(ListStyleType2.ListStyleKeyword.Disc);
        listStyleImage = ListStyleImage2.None();
        listStylePosition = ListStylePosition2.Outside;
    }

    private ListStyleProperty
        (ListStyleType2 listStyleType, ListStyleImage2 listStyleImage,
            ListStylePosition2 listStylePosition)
    {
        this.listStyleType = listStyleType;
        this.listStyleImage = listStyleImage;
        this.listStylePosition = listStylePosition;
    }

    #region predefined values

    /// <summary>
    /// All parts set to 'inherit'
    /// </summary>
    public static readonly ListStyleProperty Inherit = new ListStyleProperty
        (listStyleType : ListStyleType2.Inherit, listStyleImage : ListStyleImage2.Inherit,
            listStylePosition : ListStylePosition2.Inherit);

    /// <summary>
    /// All parts set to 'initial'
    /// </summary>
    public static readonly ListStyleProperty Initial = new ListStyleProperty
        (listStyleType : ListStyleType2.Initial, listStyleImage : ListStyleImage2.Initial,
            listStylePosition : ListStylePosition2.Initial);

    /// <summary>
    /// All parts set to 'unset'
    /// </summary>
    public static readonly ListStyleProperty Unset = new ListStyleProperty
        (listStyleType : ListStyleType2.Unset, listStyleImage : ListStyleImage2.Unset,
            listStylePosition : ListStylePosition2.Unset);

    #endregion

    #region properties

    /// <summary>
    /// The name of this property. Read only.
    /// </summary>
    public string PropertyName
    {
        // Always "list-style", whatever the parts hold.
        get { return Name; }
    }

    /// <summary>
    /// Tells whether this value is valid
    /// </summary>
    public bool IsValid
    {
        get { return true; }
    }

    /// <summary>
    /// The kind of this value
    /// </summary>
    public CssValueKind ValueKind
    {
        get { return CssValueKind.Shorthand; }
    }
    #endregion

    #region new API

    /// <summary>
    /// The keyword none indicates no marker should be
    /// displayed with the list item. 'Disc' is initial.
    /// </summary>
    public ListStyleType2 GetListStyleType()
    {
        return listStyleType;
    }

    public void SetListStyleType(ListStyleType2 value)
    {
        // Null is rejected; use ListStyleType2 values to express keywords.
        if(value == null)
        {
            throw new ArgumentNullException("value");
        }
        listStyleType = value;
    }

    /// <summary>
    /// This property specifies the image to be used as a list-item marker.
    /// If no image is set the "list-style-type" property is used instead.
    /// </summary>
    public ListStyleImage2 GetListStyleImage()
    {
        return listStyleImage;
    }

    public void SetListStyleImage(ListStyleImage2 value)
    {
        if(value == null)
        {
            throw new ArgumentNullException("value");
        }
        listStyleImage = value;
    }

    /// <summary>
    /// This property indicates how the list-item marker
    /// is drawn relative to the content of the list-item. 'Outside' is initial.
    /// </summary>
    public ListStylePosition2 GetListStylePosition()
    {
        return listStylePosition;
    }

    public void SetListStylePosition(ListStylePosition2 value)
    {
        // Global keywords cannot be set on the position alone; the shared Inherit, Initial and
        // Unset instances cover those.
        if(value.GlobalValueUsed)
        {
            string error = String.Format(
                "Specified {0} should not contain a Global value",
                "list-style-position"
            );
            throw new ArgumentException(error, "value");
        }
        listStylePosition = value;
    }


    #endregion

    #region core

    /// <summary>
    /// Tells whether all parts contain their default value
    /// </summary>
    public bool DefaultValueUsed
    {
        get
        {
            // True only when all three parts hold their defaults. A null type or image gives
            // false.
            return listStyleType != null && listStyleType.DefaultValueUsed &&
                   listStyleImage != null && listStyleImage.DefaultValueUsed &&
                   listStylePosition.DefaultValueUsed;
        }
    }

    /// <summary>
    /// Tells whether this instance contains a Global value
    /// </summary>
    public bool GlobalValueUsed
    {
        get
        {
            // True only when all three parts are global. A mix, such as only the type set to
            // inherit, gives false.
            return listStyleType != null && listStyleType.GlobalValueUsed &&
                   listStyleImage != null && listStyleImage.GlobalValueUsed &&
                   listStylePosition.GlobalValueUsed;
        }
    }

    /// <summary>
    /// Returns a string representation of this value
    /// </summary>
    public string CssText
    {
        get
        {
            if(DefaultValueUsed)
            {
                // All defaults: only the type is written, e.g. "disc".
                return listStyleType.CssText;
            }
            string ret;
            // An image, when set, is written in place of the type.
            if(listStyleImage.GetImage() == null)
            {
                ret = listStyleType.CssText;
            }
            else ret = listStyleImage.CssText;
            // The position is added only when it is not the default, e.g. "square inside".
            if(!listStylePosition.DefaultValueUsed)
            {
                ret += " " + listStylePosition.CssText;
            }
            return ret;
        }
    }

    /// <summary>
    /// Produce a textual representation of CSS
    /// </summary>
    public string ToCssString(IStringAttributes cssConfiguration)
    {
        var result = new System.Text.StringBuilder();
        var stream = new StringWriter(result);

        // The writer is disposed even if writing throws. The StringBuilder stays readable
        // afterwards.
        try  {    WriteCss(cssConfiguration, stream);   }
        finally  {   stream.Dispose();   }

        return result.ToString();
    }

    /// <summary>
    /// Produce a textual representation of CSS and writes it on the given TextWriter
    /// </summary>
    public void WriteCss(IStringAttributes cssConfiguration, TextWriter writer)
    {
        // Four forms in priority order: all defaults, image, keyword type, then each part writing
        // its own declaration.
        if(DefaultValueUsed)
        {
            // GetIsPreserved adds a leading tab and a trailing newline around each declaration.
            if(cssConfiguration.GetIsPreserved()) writer.Write('\t');
            writer.Write(Name);
            writer.Write(": ");
            writer.Write(CssText);
            writer.Write("; ");
            if(cssConfiguration.GetIsPreserved())
            {
                writer.WriteLine();
            }
        }
        else if(listStyleImage.GetImage() != null)
        {

            if(cssConfiguration.GetIsPreserved()) writer.Write('\t');
            writer.Write(Name);
            writer.Write(": ");
            writer.Write("url(");
            // The same quote character goes on both sides of the URL.
            writer.Write((char)cssConfiguration.GetClosingQuote());
  
            // When GetIsBold is set, the image is written inline as a base64 data URI. Otherwise
            // it is the base URL, or nothing, followed by the file name.
            if(cssConfiguration.GetIsBold())
            {
                writer.Write("data:");
                writer.Write(listStyleImage.GetImage().Type.MimeCode);
                writer.Write(";base64,");
                writer.Write(listStyleImage.GetImage().TextContent);
            }
            else
            {
                string baseUrl = TextDirectionAlt.IsNullOrEmpty(cssConfiguration.GetBaseUrl()) ? string.Empty : cssConfiguration.GetBaseUrl();
                writer.Write(baseUrl);
                writer.Write(listStyleImage.GetImage().FilenameWithExtension);
            }

            writer.Write((char)cssConfiguration.GetClosingQuote());
            writer.Write(")");
            if(!listStylePosition.DefaultValueUsed)
            {
                writer.Write(" " + listStylePosition.CssText);
            }
            writer.Write("; ");
            if(cssConfiguration.GetIsPreserved())
            {
                writer.WriteLine();
            }
        }
        else if(listStyleType.IsKeyword())
        {
            if(cssConfiguration.GetIsPreserved()) writer.Write('\t');
            writer.Write(Name);
            writer.Write(": ");
            writer.Write(listStyleType.CssText);
            if(!listStylePosition.DefaultValueUsed)
            {
                writer.Write(" " + listStylePosition.CssText);
            }
            writer.Write("; ");
            if(cssConfiguration.GetIsPreserved())
            {
                writer.WriteLine();
            }
        }
        else
        {
            // Not a keyword: the type writes its own declaration, and the position follows only
            // when it is not the default.
            listStyleType.WriteCss(cssConfiguration, writer);
            if(!listStylePosition.DefaultValueUsed)
            {
                listStylePosition.WriteCss(cssConfiguration, writer);
            }
        }
    }
    #endregion

    #region comparison

    private static bool EqualsInternal(ListStyleProperty left, ListStyleProperty right)
    {
        if ((Object) left == right) return true;
        if ((Object) right == null || (Object) left == null) return false;
        // Parts are compared with their own == operators.
        return left.listStyleType == right.listStyleType &&
               left.listStyleImage == right.listStyleImage &&
               left.listStylePosition == right.listStylePosition;
    }

    #endregion

    #region IEquatable Members


    /// <summary>
    /// Tells whether the current object is equal to another value.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    bool System.IEquatable<IValueItem>.Equals(IValueItem obj)
    {
        // Resolves to Equals(object), so any value that is not a ListStyleProperty compares
        // unequal.
        return this.Equals(obj);
    }

    /// <summary>
    /// Tells whether the current object is equal to another.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    public bool Equals(ListStyleProperty obj)
    {
        return EqualsInternal(this, obj);
    }


    /// <summary>
    /// Tells whether the current object is equal to another.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    public override bool Equals(Object obj)
    {
        if (obj == null) return false;
        ListStyleProperty converted = obj as ListStyleProperty;

        return EqualsInternal(this, converted);
    }

    /// <summary>
    /// Static equality operator.
    /// </summary>
    /// <param name="left">First object to compare.</param>
    /// <param name="right">Second object to compare.</param>
    /// <returns>true if left equals right, false otherwise.</returns>
    public static bool operator ==(ListStyleProperty left, ListStyleProperty right)
    {
        return EqualsInternal(left, right);
    }

    /// <summary>
    /// Static inequality operator.
    /// </summary>
    /// <param name="left">First object to compare.</param>
    /// <param name="right">Second object to compare.</param>
    /// <returns>true if left is not equal to right, false otherwise.</returns>
    public static bool operator !=(ListStyleProperty left, ListStyleProperty right)
    {
        return !(EqualsInternal(left, right));
    }

    #endregion

    #region factory methods

    /// <summary>
    /// Returns a fresh instance on every call. The shared static instances have setters, so a
    /// change to one would be seen by every user.
    /// </summary>
    public static ListStyleProperty CreateInitial()
    {
        return new ListStyleProperty();
    }
    #endregion

}
