using System.IO;

using ZenbeMex.Drawing;

/// <summary>
/// Helps to find shape names and templates using shape type number.
/// </summary>
internal static class ShapeNameResolver
{
    // Shape names indexed by shape type number.
    private static volatile IndexedList<string> mShapeNames;

    private static readonly object mShapeNamesLock = new object();
    // Shape templates indexed by shape type number. Templates are requested on demand.
    private static readonly IndexedList<DrawingDefaults> mTemplates = new IndexedList<DrawingDefaults>();

    private static readonly object mTemplatesLock = new object();

    /// <summary>
    /// Gets the shape name by shape type.
    /// </summary>
    /// <param name="shapeType">The shape type</param>
    /// <returns>Shape name</returns>
    internal static string GetShapeName(ShapeType shapeType)
    {
        return GetShapeNames()[(int)shapeType];
    }

    /// <summary>
    /// Finds the shape name by the number at the end of the given name.
    /// </summary>
    /// <param name="shapeName">Name of the shape.</param>
    /// <returns>The shape name or null if the given name does not end with a number.</returns>
    internal static string ParseShapeName(string shapeName)
    {
        // Scans back over trailing digits; for "Rect12" i stops at 't' and j points at "12".
        int i = shapeName.Length - 1;
        for (; i >= 0 && char.IsDigit(shapeName[i]); i--)
            ;

        int j = i + 1;
        // A name with no trailing digits, including an empty one, yields null.
        if (j < shapeName.Length)
            return GetShapeName((ShapeType)NumberFormatter3.ParseInt(shapeName.Substring(j)));

        return null;
    }

    /// <summary>
    /// Gets the template by shape type.
    /// </summary>
    /// <param name="shapeType">The shape type.</param>
    /// <returns>Template of the shape or null if it is not available.</returns>
    internal static DrawingDefaults GetShapeTemplate(ShapeType shapeType)
    {
        lock (mTemplatesLock)
        {
            // The indexer returns null both for a missing entry and for one stored as null.
            DrawingDefaults result = mTemplates[(int)shapeType];

            if (result == null)
            {
                // If key exists, then the metafile was either loaded or the loading was tried.
                if (mTemplates.ContainsKey((int)shapeType))
                {
                    result = mTemplates[(int)shapeType];
                }
                else
                {
                    // Marks the type as attempted before reading, so a null result is cached too.
                    mTemplates[(int)shapeType] = null;
                    string shapeName = GetShapeName(shapeType);
                    if (StringHelper.IsValid(shapeName))
                    {
                        result = DocumentSaverFactory.CreateDefaultFormatter().ReadShape(shapeName);

                        mTemplates[(int)shapeType] = result;
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Reads the shape names from resources. The shape type number is the index of the item.
    /// </summary>
    /// <returns>The list of shape names.</returns>
    private static IndexedList<string> LoadShapeNames()
    {
        using (Stream stream = ResourceLoader4.OpenResource(StringTable2.Lookup(-2076816272)))
        using (StreamReader reader = new StreamReader(stream))
        {
            IndexedList<string> shapeNames = new IndexedList<string>(220);
            // Numbering starts at -2, so the third line of the resource belongs to shape type 0.
            int i = -2;
            string line = reader.ReadLine();
            while (line != null)
            {
                shapeNames.Add(i, line);
                i++;
                line = reader.ReadLine();
            }

            return shapeNames;
        }
    }

    private static IndexedList<string> GetShapeNames()
    {
        // Double-checked locking: only the first callers take the lock, and the list is loaded
        // once.
        if (mShapeNames == null)
        {
            lock (mShapeNamesLock)
            {
                if (mShapeNames == null)
                    mShapeNames = LoadShapeNames();
            }
        }

        return mShapeNames;
    }
}
