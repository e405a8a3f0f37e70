using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Holds either a keyword (inherit, initial, unset) or a list of images. A list with no images
/// renders as "none".
/// </summary>
internal sealed class CssBackgroundImage : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssBackgroundImage>
{
    public const string Name = "background-image";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<FillContent> _value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> _icmProfileNames = new List<string>();

    public CssBackgroundImage()
    {
        _value = new List<FillContent>();
        _kind = 0;
    }

    /// <summary>
    /// Creates a new instance with specified value
    /// </summary>
    public CssBackgroundImage(FillContent value)
    {
        _value = new List<FillContent>();
        _kind = 0;

        // A null value leaves the list empty, so the instance renders as "none".
        if (value != null)
        {
            _value.Add(value);
        }
    }

    /// <summary>
    /// Creates a new instance of the class with specified kind
    /// </summary>
    /// <param name="kind"></param>
    private CssBackgroundImage(byte kind)
    {
        _value = new List<FillContent>();
        _kind = kind;
    }

    #region Values
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssBackgroundImage Layered = new CssBackgroundImage((byte)0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssBackgroundImage Inherit = new CssBackgroundImage((byte)1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssBackgroundImage Initial = new CssBackgroundImage((byte)2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssBackgroundImage Unset = new CssBackgroundImage((byte)3);
    #endregion
    
    public string Version() => Name;
    public bool IsDeprecated() => false;
    public ValueKind Origin() => default(ValueKind);

    public bool HashKey()
    {
        // True only in the "none" case: an image list that holds no images.
        return this._kind == 0 && CollectionExtensions.IsNullOrEmpty(this._value);
    }

    public bool IsStable()
    {
        // The keyword kinds: inherit, initial or unset.
        return this._kind >= 1 && this._kind <= 3;
    }

    public List<FillContent> GetImages()
    {
        return this._value;
    }

    public List<string> GetRawValues()
    {
        return this._icmProfileNames;
    }

    /// <summary>
    /// Returns CSS representation of the instance
    /// </summary>
    [SpecialName]
    public string Revision()
    {
        switch (this._kind)
        {
            case 1:
                // Returns 'inherit' for Inherit instance
                return "inherit";
            case 2:
                // Returns 'initial' for Initial instance
                return "initial";
            case 3:
                // Returns 'unset' for Unset instance
                return "unset";
            case 0:
                // Past this check the list has at least one image, so the trim below always has a
                // trailing ", " to remove.
                if (this.HashKey())
                {
                    return "none";
                }

                var result = 
                    new System.Text.StringBuilder();

                foreach (var image in this._value)
                {
                    if (image is IDrawingPage dataURIinstance)
                    {
                        result.Append(string.Format("url(\"{0}\"), ", dataURIinstance.FullFileName()));
                    }
                    else if (image is IIdentifiable2 urIinstance)
                    {
                        result.Append(urIinstance.ToString()).Append(", ");
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format("Internal error - Unknown implementation '{0}' of 'Resources.Images.IImage' interface", image.GetType().FullName));
                    }
                }

                // Every image adds ", ", so the last two characters are dropped. For example,
                // url("a"), url("b"), becomes url("a"), url("b").
                result = result.Remove(result.Length - 2, 2);

                return result.ToString();

            default:
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _kind));
        }
    }

    /// <summary>
    /// Returns CSS representation of the instance
    /// </summary>
    public string __n8d0bb5cffad157a9be152011(FormatOptions settings)
    {
        var result = new StringBuilder();
        using (var sw = new StringWriter(result))
        {
            __n8d0bb5cffad157a9be152011(settings, sw);
        }

        return result.ToString();
    }
    /// <summary>
    /// Writes CSS representation of the instance into the specified <see cref="System.IO.TextWriter"/>
    /// </summary>
    public void __n8d0bb5cffad157a9be152011(FormatOptions settings, TextWriter tw)
    {
        // Keywords and "none" are written through CssWriter from the Revision text. Only a
        // non-empty image list is written here.
        if (this.HashKey() || IsStable())
        {
            CssWriter.vqd(Name, this.Revision(), settings, tw);
            return;
        }

        // When settings.bisp() is true, the declaration starts with a tab and ends with a newline.
        if (settings.bisp())
        {
            tw.Write('\t');
        }

        // Write property name
        tw.Write(Name);
        tw.Write(": ");

        var lastIndex = _value.Count - 1;
        for (int i = 0; i < this._value.Count; i++)
        {
            var img = _value[i];
            if (img is IDrawingPage dataURIinstance)
            {
                tw.Write("url(");
                // The same character from settings.biso() opens and closes the name.
                tw.Write((char)settings.biso());
                // When settings.bism() is present it supplies the text for the page. Otherwise the
                // full file name is written.
                tw.Write(settings.bism() != null ? settings.bism().__nb8d03a45a9dc2c9844bddf4a(dataURIinstance) : dataURIinstance.FullFileName());
                tw.Write((char)settings.biso());
                tw.Write(")");

                // The separator goes only between items, so unlike Revision nothing needs
                // trimming.
                tw.Write(i < lastIndex ? ", " : string.Empty);
            }
            else if (img is IIdentifiable2 uRLinstance)
            {
                tw.Write(string.Format("{0}{1}", uRLinstance.ToString(), i < lastIndex ? ", " : string.Empty));
            }
            else
            {
                throw new InvalidOperationException(string.Format("Internal error - Unknown implementation '{0}' of 'IImage' interface from {1} assembly has occured at {2} position in the value of '{3}' property", img.GetType(), img.GetType().Assembly.FullName, (i + 1), Name));
            }
        }

        tw.Write("; ");

        if (settings.bisp())
        {
            tw.WriteLine();
        }
    }

    #region Impl.
    #region Impl.
    private static bool AreEqual(CssBackgroundImage value1, CssBackgroundImage value2)
    {
        // Two nulls, or the same instance, compare equal.
        if (ReferenceEquals(value1, value2))
        {
            return true;
        }

        if (value2 is null)
        {
            return false;
        }

        if (value1 is null)
        {
            return false;
        }   

        // The raw value list takes no part in equality. Counts are checked before the loop so both
        // lists can be indexed up to the same length.
        if (value1._kind != value2._kind
            || value1._value.Count != value2._value.Count)
        {
            return false;
        }

        for (int i = 0; i < value1._value.Count; i++)
        {
            // ReSharper disable once PossibleUnintendedReferenceComparison
            if (value1._value[i] != value2._value[i])
            {
                return false;
            }
        }

        return true;
    }
    #endregion
    #region IEquatable<CssBackgroundImage>
    /// <summary>
    /// Deternimes whether a specified instance of <see cref="CssBackgroundImage"/> is equal to the current instance.
    /// </summary>
    /// <param name="value1">The value to compare.</param>
    /// <returns>true if the value1 is equal to the current instance; otherwise, false.</returns>
    public bool Equals(CssBackgroundImage value1)
    {
        return CssBackgroundImage.AreEqual(this, value1);
    }
    /// <summary>A metod equivalient for Equals, only type safe</summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem value)
    {
        // An IVersionedItem argument binds to Equals(object), so anything other than a
        // CssBackgroundImage compares unequal.
        return Equals(value);
    }
    #endregion
    #region Object
    /// <summary>
    /// Deternimes whether a specified instance of <see cref="System.Object" /> is equal to the current instance of <see cref="CssBackgroundImage"/>.
    /// </summary>
    /// <param name="value">The value to compare with the current instance.</param>
    /// <returns>true if the value parameter is equal to the current instance; otherwise, false.</returns>
    public override bool Equals(object value)
    {
        if (value == null)
        {
            return false;
        }

        // For any other type this yields null, and AreEqual then returns false.
        var typedValue = value as CssBackgroundImage;

        return CssBackgroundImage.AreEqual(this, typedValue);
    }
    #endregion

    /// <summary>
    /// Implements an equality operator and returns value indicating whether the values are equal. See <see cref="Equals(CssBackgroundImage)"/> for details.
    /// </summary>
    public static bool operator ==(CssBackgroundImage value1, CssBackgroundImage value2)
    {
        return CssBackgroundImage.AreEqual(value1, value2);
    }
    /// <summary>
    /// Implements an inequality operator and returns value indicating whether the values are not equal. See <see cref="Equals(CssBackgroundImage)"/> for details.
    /// </summary>
    public static bool operator !=(CssBackgroundImage value1, CssBackgroundImage value2)
    {
        return !CssBackgroundImage.AreEqual(value1, value2);
    }
    #endregion
}
