using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Resources.Images;

/// <summary>
/// CSS background image properties. Defined in http://www.w3.org/TR/CSS21/colors.html#background
/// </summary>
internal sealed class BackgroundImageValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BackgroundImageValue>
{
    #region Public Fields


    /// <summary>
    /// Name of the property.
    /// </summary>
    public const string Name = "background-image";

    #endregion


    #region Constructors and Destructor



    /// <summary>
    /// Initializes a new instance of the <see cref="BackgroundImageValue"/> class.
    /// </summary>
    public BackgroundImageValue()
    {
        // An empty list with KindNone makes IsNone true, so this instance serializes as "none".
        this.images = new List<IImage>();
        this.kind = KindNone;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="BackgroundImageValue"/> class.
    /// </summary>
    /// <param name="image"></param>
    public BackgroundImageValue(IImage image)
    {
        this.images = new List<IImage>();
        // A null image leaves the list empty, so the result behaves exactly like the 'none' value.
        this.kind = KindNone;
        if (image != null)
        {
            this.images.Add(image);
        }
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="BackgroundImageValue"/> class.
    /// </summary>
    /// <param name="type"></param>
    private BackgroundImageValue(byte type)
    {
        this.images = new List<IImage>();
        // Only the shared keyword instances below pass a non-zero kind through this constructor.
        this.kind = type;
    }

    #endregion


    #region Public operators


    /// <summary>
    /// Determines whether specified instances of <see cref="BackgroundImageValue"/> are equal.
    /// </summary>
    public static bool operator ==(BackgroundImageValue a, BackgroundImageValue b) => AreEqual(a, b);


    /// <summary>
    /// Determines whether specified instances of <see cref="BackgroundImageValue"/> are not equal.(not a == b)
    /// </summary>
    public static bool operator !=(BackgroundImageValue a, BackgroundImageValue b) => !AreEqual(a, b);

    #endregion


    #region Private Constants and Fields


    /// <summary>
    /// Kind of a value that is an image list or 'none'.
    /// </summary>
    private const byte KindNone = 0;


    /// <summary>
    /// Kind of the 'inherit' value.
    /// </summary>
    private const byte KindInherit = 1;


    /// <summary>
    /// Kind of the 'initial' value.
    /// </summary>
    private const byte KindInitial = 2;


    /// <summary>
    /// Kind of the 'unset' value.
    /// </summary>
    private const byte KindUnset = 3;


    /// <summary>
    /// Kind of the value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;


    /// <summary>
    /// Backing for <see cref="GetImages"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IImage> images;


    /// <summary>
    /// Backing for <see cref="GetExtraStrings"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> extraStrings = new List<string>();

    #endregion


    #region Public Fields


    /// <summary>
    /// Value of background-image is 'none'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundImageValue Default = new BackgroundImageValue(KindNone);


    /// <summary>
    /// Value of background-image is 'inherit'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundImageValue Inherited = new BackgroundImageValue(KindInherit);


    /// <summary>
    /// Value of background-image is 'initial'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundImageValue Initial = new BackgroundImageValue(KindInitial);


    /// <summary>
    /// Value of background-image is 'unset'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BackgroundImageValue Unset = new BackgroundImageValue(KindUnset);

    #endregion


    #region Public Properties


    /// <summary>
    /// Name of property.
    /// </summary>
    public string PropertyName()
    {
        return Name;
    }


    /// <summary>
    /// Gets a value indicating whether this instance is not specified.
    /// </summary>
    public bool IsValid()
    {
        return false;
    }


    /// <summary>
    /// Gets a priority of the attribute.
    /// </summary>
    public CssValueKind GetPriority()
    {
        return CssValueKind.Normal;
    }


    /// <summary>
    /// Gets a value indicating whether this instance is none.
    /// </summary>
    public bool IsNone()
    {
        // KindNone with at least one image is an image list, not 'none'; both conditions must
        // hold.
        return this.kind == KindNone && SequenceUtilities.IsNullOrEmpty(images);
    }


    /// <summary>
    /// Gets a value indicating whether this instance is a CSS-wide keyword.
    /// </summary>
    public bool IsKeyword()
    {
        // Relies on the keyword kinds being the consecutive values 1 to 3; a new keyword kind must
        // stay inside that range or this test must change.
        return this.kind >= KindInherit && this.kind <= KindUnset;
    }


    /// <summary>
    /// Gets the images.
    /// </summary>
    public List<IImage> GetImages() => this.images;


    /// <summary>
    /// Gets the extra strings.
    /// </summary>
    public List<string> GetExtraStrings() => this.extraStrings;

    #endregion


    #region Public Methods and Operators


    /// <summary>
    /// Gets the value.
    /// </summary>
    public string GetValue()
    {
        switch (this.kind)
        {
            case KindInherit:
                return "inherit";
            case KindInitial:
                return "initial";
            case KindUnset:
                return "unset";
            case KindNone:
                if (this.IsNone())
                {
                    return "none";
                }

                // Reached only with a non-empty list, because IsNone returned false above.
                var valueString = new StringBuilder();
                foreach (var image in this.images)
                {
                    if (image is IImageResource imageResource)
                    {
                        valueString.Append($"url(\"{imageResource.FilenameWithExtension}\"), ");
                    }
                    else if (image is ImageSource3 variableImage)
                    {
                        valueString.Append($"{variableImage}, ");
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            $"Internal error - Unknown implementation '{image.GetType().FullName}' of 'Resources.Images.IImage' interface");
                    }
                }

                // Every item ends with ", ", so the last two characters are dropped; two images
                // give url("a.png"), url("b.png") with no trailing separator.
                StringBuilderUtils.RemoveLast(valueString, 2); // Removes ", "
                return valueString.ToString();
        }

        // Reached only for a kind outside 0 to 3.
        throw new InvalidOperationException($"Unexpected value '{this.kind}' has occurred");
    }


    /// <summary>
    /// Writes as CSS expression.
    /// </summary>
    /// <param name="styling">Useful stylistic formatting.</param>
    /// <returns>A que representation of this instance.</returns>
    public string ToCssString(IStringAttributes styling)
    {
        StringBuilder stringBuilder = new StringBuilder();
        using (StringWriter stringWriter = new StringWriter(stringBuilder))
        {
            this.WriteCss(styling, stringWriter);
        }

        return stringBuilder.ToString();
    }


    /// <summary>
    /// Writes as CSS expression.
    /// </summary>
    /// <param name="styling">Useful stylistic formatting.</param>
    /// <param name="textWriter">Instance of TextWriter</param>
    public void WriteCss(IStringAttributes styling, TextWriter textWriter)
    {
        // 'none' and keywords go through the shared declaration writer; image lists are written by
        // hand below.
        if (this.IsNone() || this.IsKeyword())
        {
            HtmlSerializer.WriteCssDeclaration(Name, this.GetValue(), styling, textWriter);
            return;
        }


        // Preserved styling wraps the declaration in a leading tab and a trailing newline.
        if (styling.GetIsPreserved())
        {
            textWriter.Write('\t');
        }

        textWriter.Write(Name);
        textWriter.Write(": ");
        // Bold styling embeds each resource inline as a base64 data URI instead of linking to a
        // file, for example url("data:image/png;base64,...").
        if (styling.GetIsBold())
        {
            // The separator is written after every item except the last, so no trimming is needed,
            // unlike GetValue.
            int lastIndex = images.Count - 1;
            for (int index = 0; index < images.Count; index++)
            {
                IImage image = images[index];
                if (image is IImageResource imageResource)
                {
                    textWriter.Write(
                        "url({0}data:{1};base64,{2}{0}){3}",
                        (char)styling.GetClosingQuote(),
                        imageResource.Type.MimeCode,
                        imageResource.TextContent,
                        index < lastIndex ? ", " : string.Empty);
                }
                else if (image is ImageSource3 variableImage)
                {
                    textWriter.Write(
                        "{0}{1}",
                        variableImage.ToString(),
                        index < lastIndex ? ", " : string.Empty);
                }
                else
                {
                    throw new InvalidOperationException(
                        $"Internal error - Unknown implementation '{image.GetType()}' of 'IImage' interface from {image.GetType().Assembly.FullName} assembly");
                }
            }
        }
        else
        {
            // The base path is prepended with no separator, so it must end in one itself; a null
            // or empty path leaves the bare file name.
            string basePath = TextDirectionAlt.IsNullOrEmpty(styling.GetBasePath())
                ? string.Empty
                : styling.GetBasePath();

            int lastIndex = images.Count - 1;
            for (int index = 0; index < images.Count; index++)
            {
                IImage image = images[index];
                if (image is IImageResource imageResource)
                {
                    textWriter.Write(
                        "url({0}{1}{2}{0}){3}",
                        (char)styling.GetClosingQuote(),
                        basePath,
                        imageResource.FilenameWithExtension,
                        index < lastIndex ? ", " : string.Empty);
                }
                else if (image is ImageSource3 variableImage)
                {
                    textWriter.Write(
                        "{0}{1}",
                        variableImage.ToString(),
                        index < lastIndex ? ", " : string.Empty);
                }
                else
                {
                    throw new InvalidOperationException(
                        $"Internal error - Unknown implementation '{image.GetType()}' of 'IImage' interface from {image.GetType().Assembly.FullName} assembly");
                }
            }
        }

        // Every image-list declaration ends with "; " whatever the styling.
        textWriter.Write("; ");
        if (styling.GetIsPreserved())
        {
            textWriter.WriteLine();
        }
    }


    /// <summary>
    /// Determines whether two instances of <see cref="BackgroundImageValue"/> are equal.
    /// </summary>
    /// <returns>
    /// A <see cref="Boolean"/> value indicating whether the instances are equal. 
    /// </returns>
    private static bool AreEqual(BackgroundImageValue a, BackgroundImageValue b)
    {
        // Images are compared by reference and in order, so distinct but identical image objects
        // make two values unequal.
        if (ReferenceEquals(a, b))
        {
            return true;
        }


        if (b is null || a is null)
        {
            return false;
        }

        if (a.kind != b.kind || a.images.Count != b.images.Count)
        {
            return false;
        }

        for (int index = 0; index < a.images.Count; index++)
        {
            if (!ReferenceEquals(a.images[index], b.images[index]))
            {
                return false;
            }
        }

        return true;
    }

    #endregion


    /// <summary>
    /// An IValueItem binds to Equals(object), where any other value type gives false.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other) => this.Equals(other);


    public bool Equals(BackgroundImageValue other) => BackgroundImageValue.AreEqual(this, other);


    public override bool Equals(object other)
    {
        if (other is null)
        {
            return false;
        }

        // The as cast yields null for other types, and AreEqual then returns false because this is
        // never null.
        BackgroundImageValue bg = other as BackgroundImageValue;
        return BackgroundImageValue.AreEqual(this, bg);
    }
}
