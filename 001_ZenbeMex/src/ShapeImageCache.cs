/*
 * Maps shape type numbers to path names read once from an embedded text resource. It also caches
 * one loaded image per type under its own lock, and both maps are static and shared by all
 * callers.
 */
using System.IO;
using ZenbeMex.Drawing;

internal static class ShapeImageCache
{
    private static volatile NodeList2<string> mImageTypePathNameMap;
    private static readonly object mStaticSyncLock = new object();
    private static readonly NodeList2<ShapeAttributes> mShapeImageMap = new NodeList2<ShapeAttributes>();
    private static readonly object mShapeImageSyncLock = new object();

    internal static string GetShapeName(ShapeType shapeType)
    {
        return GetImageTypePathNameMap()[(int)shapeType];
    }

    internal static string ParseShapeType(string shapeTypeName)
    {
        // We expecting shape name like "\\_x0000_t75" and then the type number "75".
        int startPos = shapeTypeName.Length - 1;
        // An empty name, or one with no trailing digits, leaves typePos equal to Length and yields
        // null.
        while (startPos >= 0 && char.IsDigit(shapeTypeName[startPos]))
            startPos--;

        int typePos = startPos + 1;
        if (typePos >= shapeTypeName.Length)
            return null;

        return GetShapeName((ShapeType)FormatHelper.ParseIntInvariant(shapeTypeName.Substring(typePos)));
    }

    internal static ShapeAttributes GetShapeImage(ShapeType shapeType)
    {
        lock (mShapeImageSyncLock)
        {
            ShapeAttributes image = mShapeImageMap[(int)shapeType];
            if (image == null && !mShapeImageMap.ContainsKey((int)shapeType))
            {
                // The null entry is stored first, so a type without a valid path name is recorded
                // and skipped by the ContainsKey check on later calls.
                mShapeImageMap[(int)shapeType] = null;
                string pathName = GetShapeName(shapeType);
                if (StringHelper.IsValid(pathName))
                {
                    image = ImageDataResourceLoader.GetInstance().Load(pathName);
                    mShapeImageMap[(int)shapeType] = image;
                }
            }
            return image;
        }
    }

    private static NodeList2<string> GetImageTypePathNameMap()
    {
        // The volatile field lets this unlocked check see a map published by another thread, and
        // the second check inside the lock stops two threads from both loading it.
        if (mImageTypePathNameMap == null)
        {
            lock (mStaticSyncLock)
            {
                if (mImageTypePathNameMap == null)
                    mImageTypePathNameMap = LoadImageTypeMapFromResource();
            }
        }
        return mImageTypePathNameMap;
    }

    private static NodeList2<string> LoadImageTypeMapFromResource()
    {
        using (Stream resourceStream = EmbeddedResourceLoader.OpenEmbeddedStream("ZenbeMex.Resources.ImageTypes.txt"))
        using (StreamReader sr = new StreamReader(resourceStream))
        {
            NodeList2<string> map = new NodeList2<string>(220);
            // Numbering starts at -2, so the first line is type -2, the third is type 0, and so
            // on.
            int shapeTypeNum = -2;
            string pathName = sr.ReadLine();
            while (pathName != null)
            {
                map.Add(shapeTypeNum, pathName);
                shapeTypeNum++;
                pathName = sr.ReadLine();
            }
            return map;
        }
    }
}
