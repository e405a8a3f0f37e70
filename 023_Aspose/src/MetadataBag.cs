using System;

/// <summary>
/// Properties metadata class
/// </summary>
internal sealed class MetadataBag : ElementNode
{
    /// <summary>
    /// Default constructor
    /// </summary>
    public MetadataBag() : base(ResourceCache.Lookup(596777175), ResourceCache.Lookup(596790425))
    {

    }

    /// <summary>
    /// Constructor with initialization parameters
    /// </summary>
    /// <param name="propertyTag">tag.</param>
    /// <param name="propertyValue">value.</param>
    public MetadataBag(String propertyTag, System.String propertyValue) : base(propertyTag, propertyValue)
    {

    }

    internal String GetNameValue()
    {
        // The cast throws when the stored value is not a string.
        return (String)this[ResourceCache.Lookup(596777181)];
    }
    /// <summary>
    /// Overridden method. Sets metadata value.
    /// </summary>
    /// <param name="propertyTag">tag.</param>
    /// <param name="propertyValue">value.</param>
    public override void SetProperty(String propertyTag, String propertyValue)
    {
        // Empty tags throw ArgumentNullException too, not only null ones.
        if (String.IsNullOrEmpty(propertyTag))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596777165), ResourceCache.Lookup(596777008));
        }
        // Matching ignores case, but the tag is passed on with its original casing.
        String tag = propertyTag.ToLower();
        // The three date keys take text through the same path as SetText, SetSecondText and
        // SetThirdText.
        if (tag == ResourceCache.Lookup(596776991) || tag == ResourceCache.Lookup(596776969) || tag == ResourceCache.Lookup(596801385))
        {
            this.c(propertyTag, propertyValue);
        }
        else if (tag == ResourceCache.Lookup(596777056))
        {
            StringListValue list = new StringListValue(ImageMode.ASCIIString, null);
            // Keyword text is parsed into a list, so it is stored the same way as SetList values.
            list.d(propertyValue);
            yPiFd(propertyTag, list);
        }
        else if (tag == ResourceCache.Lookup(596777053))
        {
            this.t(propertyTag, propertyValue);
        }
        else
        {
            // Any tag not matched above falls back to the base behaviour.
            base.SetProperty(propertyTag, propertyValue);
        }
    }

    /// <summary>
    /// Sets a date.
    /// </summary>
    /// <param name="date">Date.</param>
    public void SetDate(System.DateTime date)
    {
        // Uses the same key as SetText, so both write the same entry.
        this.yPiFd(ResourceCache.Lookup(596776991), new FormattedDate(date));
    }

    /// <summary>
    /// Sets a text value.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetText(System.String text)
    {
        // Empty text is rejected as well as null, both with ArgumentNullException.
        if (String.IsNullOrEmpty(text))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596777034));
        }
        this.c(ResourceCache.Lookup(596776991), text);
    }

    /// <summary>
    /// Sets an encoded text value.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetEncodedText(System.String text)
    {
        this.SetEncodedValue(new eO(text));
    }

    /// <summary>
    /// Sets array of keywords.
    /// </summary>
    /// <param name="keywords">Keywords.</param>
    public void SetList(System.String[] keywords)
    {
        StringListValue list = new StringListValue(ImageMode.ASCIIString, keywords);
        yPiFd(ResourceCache.Lookup(596777056), list);
    }

    /// <summary>
    /// Sets an annotation.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetAnnotation(System.String text)
    {
        yPiFd(ResourceCache.Lookup(596777181), new StringValue2(text));
    }

    /// <summary>
    /// Sets a second date.
    /// </summary>
    /// <param name="date">Date.</param>
    public void SetSecondDate(System.DateTime date)
    {
        yPiFd(ResourceCache.Lookup(596776969), new FormattedDate(date));
    }

    /// <summary>
    /// Sets a second text value.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetSecondText(System.String text)
    {
        if (String.IsNullOrEmpty(text))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596777905));
        }
        this.c(ResourceCache.Lookup(596776969), text);
    }

    /// <summary>
    /// Sets a third date.
    /// </summary>
    /// <param name="date">Date.</param>
    public void SetThirdDate(System.DateTime date)
    {
        yPiFd(ResourceCache.Lookup(596801385), new FormattedDate(date));
    }

    /// <summary>
    /// Sets a third text value.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetThirdText(System.String text)
    {
        if (String.IsNullOrEmpty(text))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596777892));
        }
        this.c(ResourceCache.Lookup(596801385), text);
    }

    /// <summary>
    /// Sets the level.
    /// </summary>
    /// <param name="level">Level from 0 to 5.</param>
    public void SetLevel(Int32 level)
    {
        // The range is inclusive: 0 and 5 are accepted, and -1 or 6 throw.
        if (level < 0 || level > 5)
        {
            throw
                new ArgumentOutOfRangeException(String.Format(ResourceCache.Lookup(596777899), 0, 5));
        }
        yPiFd(ResourceCache.Lookup(596777053), new IntValue(level));
    }

    private void SetEncodedValue(eO value)
    {
        yPiFd(ResourceCache.Lookup(596777970), value);
    }
}
