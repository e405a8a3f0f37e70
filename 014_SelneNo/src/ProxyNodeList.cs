using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Node collection whose attributes are loaded lazily through a proxy.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ProxyNodeList : TaggedNode, IElementContainer
{
    /// <summary>
    /// List of proxies.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, DeferredValue> proxies;

    /// <summary>
    /// Collection of nodes
    /// </summary>
    [JsonProperty]
    private IList<SceneNode> nodes;

    /// <summary>
    /// Initializes a new instance of <see cref="ProxyNodeList" /> class.
    /// </summary>
    /// <param name="reader">The binary content reader.</param>
    /// <param name="nodes">The nodes.</param>
    /// <param name="positionCallback">Method to call when a proxy value changes.</param>
    public ProxyNodeList(BinaryReader reader, IList<SceneNode> nodes, DrawingSerializer.SetPositionHandler positionCallback)
    {
        // A single proxy wraps the reader under one key, and the attributes are read through it.
        proxies = new Dictionary<string, DeferredValue>() { { StringDecoder.DecodeString(312513250), new DeferredValue(reader) } };
        foreach (KeyValuePair<string, DeferredValue> proxy in this.proxies)
        {
            // Each iteration gets its own proxy variable, so each handler reports its own key with
            // the new position.
            proxy.Value.SetChangedHandler(position => positionCallback.Invoke(proxy.Key, position));
        }

        this.nodes = nodes;
    }

    /// <summary>
    /// Gets the attributes held by the proxy.
    /// </summary>
    /// <value>
    /// The attributes.
    /// </value>
    [System.Runtime.CompilerServices.SpecialName]
    public override HeaderCollection GetAttributes()
    {
        // This uses the same key as the constructor. The cast throws if the proxy's value is not a
        // HeaderCollection.
        return (HeaderCollection)this.proxies[StringDecoder.DecodeString(312513250)].Value;
    }

    /// <summary>
    /// Gets the nodes count.
    /// </summary>
    /// <value>
    /// The nodes count.
    /// </value>
    [System.Runtime.CompilerServices.SpecialName]
    public override int ChildCount()
    {
        return this.nodes.Count;
    }

    /// <summary>
    /// Gets or sets the node at the index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>
    /// The <see cref="SceneNode" />.
    /// </returns>
    public override SceneNode this[int index]
    {
        get
        {
            var node = this.nodes[index];
            // The parent is assigned on every read, while the setter, InsertChild and AddChild
            // clear it to null. A node gets this list as parent only once it is read back.
            node.SetParent(this);
            return node;
        }

        set
        {
            var node = value;
            if (node == null)
            {
                // Only the setter rejects null explicitly. InsertChild and AddChild dereference
                // item, so a null item throws NullReferenceException there.
                throw new ArgumentNullException();
            }

            node.SetParent(null);
            nodes[index] = node;
        }
    }

    /// <summary>
    /// Inserts the specified element to the collection.
    /// </summary>
    /// <param name="index">The insert location key.</param>
    /// <param name="item">The element to be added.</param>
    public override void InsertChild(int index, SceneNode item)
    {
        item.SetParent(null);
        this.nodes.Insert(index, item);
    }

    /// <summary>
    /// Adds a node.
    /// </summary>
    /// <param name="item">The node to be added.</param>
    /// <returns>
    /// The index of the added node.
    /// </returns>
    public override int AddChild(SceneNode item)
    {
        item.SetParent(null);
        this.nodes.Add(item);
        // The returned index assumes Add appends to the end of the list.
        return this.ChildCount() - 1;
    }

    /// <summary>
    /// Removes the node.
    /// </summary>
    /// <param name="item">The node to be removed.</param>
    public override void RemoveChild(SceneNode item)
    {
        // The removed node's parent is left unchanged. Removing an item that is not present
        // changes nothing.
        this.nodes.Remove(item);
    }

    /// <summary>
    /// Clears the nodes.
    /// </summary>
    public override void ClearChildren()
    {
        this.nodes.Clear();
    }

    /// <summary>
    /// Updates proxy value in dictionary
    /// </summary>
    /// <param name="signature">The key.</param>
    /// <param name="position">The position.</param>
    /// <param name="type">The value type.</param>
    public void UpdateProxy(string signature, long position, Type type)
    {
        // An unknown signature throws KeyNotFoundException from the dictionary indexer.
        this.proxies[signature].SetLocation(position, type);
    }
}
