using System.Collections.Generic;

using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Holds EMF+ objects.
/// </summary>
internal sealed class EmfPlusObjectTable
{
    /// <summary>
    /// Maps object handle to object; setting an existing handle replaces the previous object.
    /// </summary>
    private Dictionary<int, EmfPlusGraphicsObjectType> objects = new Dictionary<int, EmfPlusGraphicsObjectType>();

    public EmfPlusObjectTable()
    {
    }

    /// <summary>
    /// Adds the object by object's handle.
    /// </summary>
    /// <param name="index">The object handle.</param>
    /// <param name="objectType">Type of the object.</param>
    public void SetObject(int index, EmfPlusGraphicsObjectType objectType)
    {
        objects[index] = objectType;
    }

    /// <summary>
    /// Releases the object.
    /// </summary>
    /// <param name="index">The index.</param>
    public void RemoveObject(int index)
    {
        objects.Remove(index);
    }

    /// <summary>
    /// Gets an object by index.
    /// </summary>
    /// <param name="index">The object index.</param>
    public EmfPlusGraphicsObjectType GetObject(int index)
    {
        if (objects.ContainsKey(index))
        {
            return objects[index];
        }

        // A missing handle throws ArgumentException carrying the index instead of returning null.
        throw new System.ArgumentException(StringTable.GetString(1522680166) + index);
    }

    /// <summary>
    /// Gets an EMF+ pen.
    /// </summary>
    /// <param name="index">The pen index.</param>
    public EmfPlusPen GetPen(int index)
    {
        // Cast throws InvalidCastException if the handle holds another object kind; GetBrush and
        // GetFont behave the same way.
        return (EmfPlusPen)GetObject(index);
    }

    /// <summary>
    /// Gets the EMF+ brush.
    /// </summary>
    /// <param name="index">The brush index.</param>
    public EmfPlusBrush GetBrush(int index)
    {
        return (EmfPlusBrush)GetObject(index);
    }
    
    /// <summary>
    /// Gets the EMF+ font.
    /// </summary>
    /// <param name="index">The font index.</param>
    public EmfPlusFont GetFont(int index)
    {
        return (EmfPlusFont)GetObject(index);
    }
    
    /// <summary>
    /// Gets the EMF+ image attributes.
    /// </summary>
    /// <param name="index">The image attributes index.</param>
    public EmfPlusImageAttributes GetImageAttributes(int index)
    {
        // Handle -1 means no stored attributes; a fresh default instance is returned each call and
        // never stored.
        if (index == -1)
        {
            return new EmfPlusImageAttributes();
        }
        else
        {
            return (EmfPlusImageAttributes)GetObject(index);
        }
    }
}
