using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System;
using System.Collections.Generic;

/// <summary>
/// 表示图形对象的类
/// </summary>
internal sealed class EmfPlusObjectTable
{
    /// <summary>
    /// Maps object index to graphics object. Indices need not be contiguous.
    /// </summary>
    private Dictionary<int, EmfPlusGraphicsObjectType> graphicsObjects = new Dictionary<int, EmfPlusGraphicsObjectType>();

    /// <summary>
    /// Initializes a new instance of the <see cref="EmfPlusObjectTable"/> class.
    /// </summary>
    public EmfPlusObjectTable()
    {

    }

    /// <summary>
    /// 将图形对象添加到对象集合中。
    /// </summary>
    /// <param name="index">对象的索引。</param>
    /// <param name="item">对象内容。</param>
    public void AddObject(int index, EmfPlusGraphicsObjectType item)
    {
        // Adding at an index that is already used replaces the earlier object.
        this.graphicsObjects[index] = item;
    }

    /// <summary>
    /// 移除对象。
    /// </summary>
    /// <param name="index">The index.</param>
    public void RemoveObject(int index)
    {
        // Removing an index that is not present does nothing.
        this.graphicsObjects.Remove(index);
    }

    /// <summary>
    /// 获取指定索引的对象。
    /// </summary>
    /// <param name="index">The index.</param>
    /// <exception cref="System.ArgumentException">Requested object not found: {index}</exception>
    public EmfPlusGraphicsObjectType GetObject(int index)
    {
        if (this.graphicsObjects.ContainsKey(index))
        {
            return this.graphicsObjects[index];
        }

        // A missing index throws instead of returning null.
        throw new ArgumentException("Requested object not found: " + index);
    }

    /// <summary>
    /// 获取指定索引的画笔。
    /// </summary>
    /// <param name="index">The index.</param>
    public EmfPlusPen GetPen(int index)
    {
        // The cast throws InvalidCastException when a different object type is stored at the
        // index.
        return (EmfPlusPen)this.GetObject(index);
    }

    /// <summary>
    /// 获取指定索引的画刷。
    /// </summary>
    /// <param name="index">The index.</param>
    public EmfPlusBrush GetBrush(int index)
    {
        return (EmfPlusBrush)this.GetObject(index);
    }

    /// <summary>
    /// 获取指定索引的字体。
    /// </summary>
    /// <param name="index">The index.</param>
    public EmfPlusFont GetFont(int index)
    {
        return (EmfPlusFont)this.GetObject(index);
    }

    /// <summary>
    /// 获取指定索引的图片属性对象。
    /// </summary>
    /// <param name="index">The index.</param>
    public EmfPlusImageAttributes GetImageAttributes(int index)
    {
        // Index -1 means no attributes. A new default instance is returned on each call and is not
        // stored.
        if (index == -1)
        {
            // Empty default image attributes
            return new EmfPlusImageAttributes();
        }
        return (EmfPlusImageAttributes)this.GetObject(index);
    }
}
