/*
 * Reads a group of positioned text records from IGES parameter data and exposes them as point
 * sources and drawables. ReadValue must run first: it reads the record count and returns how many
 * parameters the group spans. WriteValue then uses that count to build one IgesTextEntity per
 * record. CreateDrawables concatenates the drawables of every element in order, and GetRoot
 * returns the first extrudable among the pending children, or null.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesDrawableGroup : ContentBlock, TableCell, IIgesEntityElement, IMeshElement, IContextFactory, IIgesDrawableSource, DrawableBase
{
    #region Data fields

    /// <summary>
    /// NumberOfValues
    /// </summary>
    private int numberOfValues;

    /// <summary>
    /// EnumerationElements
    /// </summary>
    private IPointSource[] enumerationElements;

    #endregion

    /// <summary>
    /// GetLayers
    /// </summary>
    public IPointSource[] GetLayers()
    {
        return this.enumerationElements;
    }

    /// <summary>
    /// GetRoot
    /// </summary>
    public IExtrudable GetRoot()
    {
        return FindExtrudable();
    }

    #region IDrawableEntity data

    /// <summary>
    /// CreateDrawables
    /// </summary>
    /// <param name="drawableProperties"></param>
    /// <returns></returns>
    public IIgesDrawable[] CreateDrawables(IDrawableProperties drawableProperties)
    {
        List<IIgesDrawable> drawables = new List<IIgesDrawable>();
        foreach (IPointSource enumerationElement in enumerationElements)
            drawables.AddRange(enumerationElement.CreateDrawables(drawableProperties));
        return drawables.ToArray();
    }

    #endregion

    #region AbstractIgesEntity overriden methods

    /// <summary>
    /// ReadValue
    /// </summary>
    /// <param name="scope">Scope</param>
    /// <param name="lookup">Lookup</param>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        this.numberOfValues = lookup.GetIntValue(scope, 1);
        // The group spans one count parameter plus twelve per record, so a count of 2 spans 25
        // parameters.
        return 1 + 12 * this.numberOfValues;
    }

    /// <summary>
    /// WriteValue
    /// </summary>
    /// <param name="scope">Scope</param>
    protected override void WriteValue(ContextScope scope)
    {
        // This needs numberOfValues from ReadValue; with a count of zero the array is empty and no
        // records are read.
        this.enumerationElements = new IPointSource[this.numberOfValues];
        int i = 0;
        while (i < this.numberOfValues)
        {
            // Record i starts after parameter 1 + 12 * i. For record 0 the text is parameter 13,
            // the coordinates are 10 to 12, and the other three values are 7, 3 and 4. The last
            // record's text lands on the final parameter counted by ReadValue.
            string text3 = byteReader.GetStringValue(scope, 1 + 12 * i + 12);
            double x = byteReader.GetDoubleValue(scope, 1 + 12 * i + 9);
            double y = byteReader.GetDoubleValue(scope, 1 + 12 * i + 10);
            double z = byteReader.GetDoubleValue(scope, 1 + 12 * i + 11);
            double subscript = byteReader.GetDoubleValue(scope, 1 + 12 * i + 6);
            double typeNo = byteReader.GetDoubleValue(scope, 1 + 12 * i + 2);
            double structureNo = byteReader.GetDoubleValue(scope, 1 + 12 * i + 3);
            this.enumerationElements[i] = new IgesTextEntity(
                this,
                text3,
                new Point3D(x, y, z),
                subscript,
                typeNo,
                structureNo);
            i++;
        }
    }

    #endregion

    private IExtrudable FindExtrudable()
    {
        foreach (IMeshElement child in pendingChildren)
        {
            IExtrudable extrudable = child as IExtrudable;
            if (extrudable != null)
                return extrudable;
        }
        return null;
    }
}
