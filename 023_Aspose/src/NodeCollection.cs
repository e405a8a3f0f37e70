/*
 * Keeps NamedItem2 entries in insertion order and finds them by the name from c(), using an
 * ordinal case-insensitive comparison. AddOrMerge appends items with new names. For a name already
 * present, it copies the incoming item's key/value pairs into the stored item and drops the
 * incoming object. Clone builds a new collection by passing each item's kmx() result through
 * AddOrMerge.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 命名项有序集合
/// </summary>
[Category(CategoryKind.Collection)]
internal sealed class NodeCollection : IEnumerable<NamedItem2>, IEnumerable
{
    /// <summary>
    /// 内部列表
    /// </summary>
    [ArrayProperty]
    private List<NamedItem2> items;

    /// <summary>
    /// 构造函数
    /// </summary>
    [ConstructorMarker]
    public NodeCollection()
    {
        this.items = new List<NamedItem2>();
    }

    /// <summary>
    /// 获取项的数量
    /// </summary>
    /// <returns>项的数量</returns>
    public int GetCount()
    {
        return this.items.Count;
    }

    /// <summary>
    /// 添加项
    /// </summary>
    /// <param name="module">项</param>
    public void AddOrMerge(NamedItem2 module)
    {
        // 同名项已存在时合并其值
        NamedItem2 existing = this.FindByName(module.c());
        // On a match, each incoming pair is written into the stored item through XPiFv; ICloneable
        // values are cloned first, so a later change to them does not reach the item already in
        // the list.
        if (existing != null)
        {
            foreach (KeyValuePair<string, object> current in module)
            {
                var value = current.Value;
                var cloneable = value as ICloneable;
                if (cloneable != null)
                {
                    value = cloneable.Clone();
                }
                existing.XPiFv(current.Key, value);
            }
            return;
        }
        // This is reached only for a name not yet present, so adding through this method keeps at
        // most one item per case-insensitive name.
        this.items.Add(module);
    }

    /// <summary>
    /// 移除项
    /// </summary>
    /// <param name="module">项</param>
    public void Remove(NamedItem2 module)
    {
        // Removes the first element that equals module under the list's default equality, not by
        // name, and does nothing if none matches.
        this.items.Remove(module);
    }

    /// <summary>
    /// 转换为数组
    /// </summary>
    /// <returns>项数组</returns>
    public NamedItem2[] ToArray()
    {
        return this.items.ToArray();
    }

    /// <summary>
    /// 获取指定名称的项
    /// </summary>
    /// <param name="name">项名称</param>
    public NamedItem2 FindByName(string name)
    {
        foreach (var current in this.items)
        {
            // The first item whose name matches wins, so "Foo" finds a stored "foo"; a null name
            // matches nothing and yields null.
            if (current.c().Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return current;
            }
        }
        return null;
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        this.items.Clear();
    }

    #region IEnumerable<NamedItem2> 成员

    IEnumerator<NamedItem2> IEnumerable<NamedItem2>.GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    #endregion

    #region IEnumerable 成员

    public IEnumerator GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    #endregion

    #region 复制

    /// <summary>
    /// 复制
    /// </summary>
    /// <returns>复制后的集合</returns>
    internal NodeCollection Clone()
    {
        var collection = new NodeCollection();
        foreach (NamedItem2 current in this)
        {
            // Every copy goes through AddOrMerge, so items whose names differ only in case end up
            // merged into one in the new collection.
            collection.AddOrMerge(current != null ? current.kmx() : null);
        }
        return collection;
    }

    #endregion
}
