/*
 * Looks up AnimationPack items by name, built on SvgQualifiedName's line number and qualified
 * name. A missing name yields null from the indexer rather than throwing.
 */
using System.Collections.Generic;

internal sealed class LayerCollection : SvgQualifiedName
{
    private AnimationPack _animation;
    /// <summary>
    /// GetItems hands out this live dictionary, so callers fill it directly and the indexer reads
    /// the same entries.
    /// </summary>
    private Dictionary<string, AnimationPack> _animations = new Dictionary<string, AnimationPack>();

    internal LayerCollection(long lineNumber, string qualifiedName)
        : base(lineNumber, qualifiedName)
    {
    }

    public AnimationPack GetRoot() => _animation;

    /// 
    /// Returns the item with the specified name, or null if there is none.
    /// 
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public AnimationPack this[string name]
    {
        get
        {
            // A null name still throws here, because Dictionary rejects null keys.
            if (!_animations.ContainsKey(name))
            {
                return null;
            }

            return _animations[name];
        }
    }

    /// 
    /// Gets all items.
    /// 
    public Dictionary<string, AnimationPack> GetItems() => _animations;
}
