/*
 * Named element whose title, author, comment and compressed setters store typed values under keys
 * taken from the resource cache. The string SetField rejects a null or empty key. It sends one
 * key, compared after lowercasing, to n, and passes every other key to the base element.
 */
using System;

internal sealed class MetadataWriter : ElementNode
{
    public MetadataWriter()
        : base(ResourceCache.Lookup(596775967), ResourceCache.Lookup(596775941))
    {
    }

    public override void SetField(string enterValue, string value)
    {
        // An empty key is treated like null, and both raise ArgumentNullException.
        if (string.IsNullOrEmpty(enterValue))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596776032), ResourceCache.Lookup(596776023));
        }

        // This is the same cache key that SetCompressed uses, so a string value for that field
        // goes through n instead of the base handling.
        if (enterValue.ToLower() == ResourceCache.Lookup(596776880))
        {
            this.n(enterValue, value);
            return;
        }

        base.SetField(enterValue, value);
    }

    public void SetTitle(string enterValue)
    {
        this.SetField(ResourceCache.Lookup(596776878), new StringValue2(enterValue));
    }

    public void SetAuthor(string enterValue)
    {
        this.SetField(ResourceCache.Lookup(596776861), new StringValue2(enterValue));
    }

    public void SetComment(string enterValue)
    {
        this.SetField(ResourceCache.Lookup(596776950), new eO(enterValue));
    }

    public void SetCompressed(bool enterValue)
    {
        // The bool is wrapped in XC rather than passed as a string, so this call uses the
        // value-object overload and not the string override above.
        this.SetField(ResourceCache.Lookup(596776880), new XC(enterValue));
    }
}
