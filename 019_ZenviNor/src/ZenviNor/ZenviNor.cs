/*
 * Declares shared enums and interfaces for a drawing and imaging library, with no implementations.
 * The interfaces cover streaming pixel bytes into processors, converting between pixel formats,
 * preprocessing images, and modeling drawing entities as trees grouped into named layouts. Entity
 * and layout interfaces are generic so a container can require one entity type throughout.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Every declaration here is hidden from COM except SeekOrigin and SmoothingMode, which carry
    /// no attribute and follow the assembly default.
    /// </summary>
    [ComVisible(false)]
    public enum FileFormatCategory { CAD, BIM, Bitmap, Vector }
    [ComVisible(false)]
    public enum HotkeyPrefix { None, Show, Hide }
    [ComVisible(false)]
    public interface IAdvancedBufferProcessor : IBufferProcessor
    {
        void FinishRow();
        void FinishRows(int rowsCount);
    }
    [ComVisible(false)]
    public interface IBufferProcessor
    {
        /// <summary>
        /// The length is passed apart from the array, so a caller can hand over a buffer that is
        /// only partly filled.
        /// </summary>
        void ProcessBuffer(byte[] buffer, int bufferLength);
    }
    [ComVisible(false)]
    public interface IColorConverter
    {
        int Convert(PixelDataFormat sourceFormat, byte[] data,
            int offset, int bitStart, int samplesCount, int linesCount,
            PixelDataFormat destFormat,
            byte[] outputData, int outputOffset);
    }
    [ComVisible(false)]
    public interface IDrawingEntity
    {
        string Id { get; }
        /// <summary>
        /// Each entity can hold child entities, so entities form a tree.
        /// </summary>
        IEnumerable<IDrawingEntity> Childs { get; }
    }
    [ComVisible(false)]
    public interface IDrawingLayout<T> where T : IDrawingEntity
    {
        string LayoutName { get; }
        IEnumerable<T> Entities { get; }
        void Add(T entity);
    }
    [ComVisible(false)]
    public interface IHasEntities<T> where T : IDrawingEntity
    {
        IEnumerable<T> Entities { get; }
        void TryRemoveEntity(T entityToRemove);
    }
    [ComVisible(false)]
    public interface IHasLayouts<TLayout, TEntity>
        where TLayout : IDrawingLayout<TEntity>
        where TEntity : IDrawingEntity
    {
        /// <summary>
        /// Layouts are looked up by a string key.
        /// </summary>
        IReadOnlyDictionary<string, TLayout> Layouts { get; }
    }
    [ComVisible(false)]
    public interface IImagePreprocessor
    {
        byte[] Preprocess(byte[] imageData, int width, int height);
    }
    [ComVisible(false)]
    public interface IIndexedColorConverter
    {
        void FillIndexedtoIndexedMap(byte[] map, PixelDataFormat sourceFormat, PixelDataFormat destFormat);
    }
    [ComVisible(false)]
    public interface IKeyedObject
    {
        string Key { get; }
    }
    [ComVisible(false)]
    public interface IObjectWithBounds
    {
        Size Size { get; }
        Rectangle Bounds { get; }

        int Width { get; }
        int Height { get; }
    }
    [ComVisible(false)]
    public enum MatrixOrder { Prepend, Append}
    [ComVisible(false)]
    public enum MifCodePages { Default, Japanese = 2, TradChinese = 5, KoreanWansung = 39, SimpChinese = 3, KoreanJohab = 43}
    /// <summary>
    /// The values are stored as long rather than the default int.
    /// </summary>
    [ComVisible(false)]
    public enum PixelFormat : long { Grayscale = 0, Bgr = 1, Rgb = 2, YCbCr = 3, Cmyk = 4, Ycck = 5,}
    /// <summary>
    /// After None = 0 the rest number upward, so LeftTopToLeftTop is 1 and BilinearResample is 9.
    /// </summary>
    [ComVisible(false)]
    public enum ResizeType { None = 0, LeftTopToLeftTop, RightTopToRightTop, RightBottomToRightBottom, LeftBottomToLeftBottom, CenterToCenter, LanczosResample, NearestNeighbourResample, AdaptiveResample, BilinearResample }
    public enum SeekOrigin { Begin, Current, End }
    /// <summary>
    /// Because Invalid is -1, Default takes 0, HighSpeed 1 and AntiAlias 4.
    /// </summary>
    public enum SmoothingMode { Invalid = -1, Default, HighSpeed, HighQuality, None, AntiAlias}
}
