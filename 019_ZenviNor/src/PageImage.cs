/*
 * Exposes an array of ToleranceValue items as a multi-page image held in memory. Only the first
 * item sets the size: its offset gives Height and its scale gives Width, both truncated to int.
 * The index names are just the positions "0", "1" and so on. Caching and saving are not supported
 * and throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PageImage : ZenviNor.Image
{
    private ToleranceValue[] pages;

    internal PageImage(ToleranceValue[] layers)
    {
        this.pages = layers;
        // This is the default unit when none is given; the two-argument constructor overwrites it
        // after this runs.
        this.unitType = ZenviNor.ImageOptions.UnitType.Kilometer;
    }

    internal PageImage(ToleranceValue[] layers, ZenviNor.ImageOptions.UnitType units) : this(layers)
    {
        this.unitType = units;
    }

    public ToleranceValue[] GetPages()
    {
        return this.pages;
    }

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public override int Height => (int)this.pages[0].GetOffset();

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public override int Width => (int)this.pages[0].GetScale();

    /// <summary>
    /// Gets a value indicating whether this instance is cached.
    /// </summary>
    public override bool IsCached => true;

    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Collections.Generic.IList<string> GetIndexNames()
    {
        List<string> names = new List<string>();
        // With an empty array the returned list is empty, while Height and Width would throw on
        // index 0.
        for (int index = 0; index < this.pages.Length; index++)
        {
            names.Add(index.ToString());
        }
        return names;
    }

    public override void CacheData()
    {
        throw new System.NotSupportedException();
    }

    protected override void SaveData(Stream stream)
    {
        throw new System.NotSupportedException();
    }
}
