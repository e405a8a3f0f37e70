using System;
using System.Drawing;

/// <summary>
/// Блок разметки с заданным размером.
/// </summary>
internal sealed class SizedCollection : LayoutBlock, ICloneable
{
    /// <summary>
    /// Размер блока.
    /// </summary>
    private readonly SizeF size;

    public SizedCollection(SizeF blockSize, ColorModel colorModel, PageLayoutBuilder builder)
        : base(blockSize.Width, colorModel, builder)
    {
        // The base receives only the width, while the full size is kept here for Children.
        size = blockSize;
    }

    /// <summary>
    /// Возвращает размер блока.
    /// </summary>
    /// <returns>Размер блока.</returns>
    public override SizeF Children()
    {
        return size;
    }

    /// <summary>
    /// Создает клон объекта.
    /// </summary>
    /// <returns>Клон объекта.</returns>
    public object Clone()
    {
        // The copy shares the same items, not clones of them.
        var copy = new SizedCollection(this.Children(), GetAnchor(), nodeFactory);
        foreach (LayoutElement item in this)
        {
            copy.Add(item);
        }
        return copy;
    }
}
