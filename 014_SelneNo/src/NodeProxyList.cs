/*
 * Shape group whose children live in a caller-supplied list. Its attributes, clip and hyperlink
 * are deferred values that all share one reader. Each deferred value reports changes through the
 * callback along with its key, and SetProxyValue sets the offset and type for a key's value.
 * Children are stored with a null parent and get this group as their parent only when fetched
 * through the indexer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NodeProxyList : ShapeGroup2, IElementContainer
{
    [JsonProperty]
    private Dictionary<string, DeferredValue> proxies;

    [JsonProperty]
    private IList<SceneNode> nodes;

    public NodeProxyList(BinaryReader reader, IList<SceneNode> list, DrawingSerializer.SetPositionHandler callback)
    {
        this.proxies = new Dictionary<string, DeferredValue>() {
            { StringDecoder.DecodeString(312513250), new DeferredValue(reader) },
            { StringDecoder.DecodeString(312513267), new DeferredValue(reader) },
            { StringDecoder.DecodeString(312513158), new DeferredValue(reader) }
        };

        foreach (var item in this.proxies)
        {
            // The lambda captures the loop variable; from C# 5 on, foreach gives each iteration
            // its own variable, so each handler reports its own key.
            item.Value.SetChangedHandler(new Notifier<long>(value => callback(item.Key, value)));
        }

        this.nodes = list;
    }

    public override Hyperlink2 GetHyperlink()
    {
        return (Hyperlink2)this.proxies[StringDecoder.DecodeString(312513158)].Value;
    }

    public override void SetHyperlink(Hyperlink2 value)
    {
        this.proxies[StringDecoder.DecodeString(312513158)].Value = value;
    }

    public override CompositeShape Clip
    {
        get { return (CompositeShape)this.proxies[StringDecoder.DecodeString(312513267)].Value; }
    }

    public override void SetClip(CompositeShape value)
    {
        this.proxies[StringDecoder.DecodeString(312513267)].Value = value;
    }

    public override HeaderCollection GetAttributes()
    {
        return (HeaderCollection)this.proxies[StringDecoder.DecodeString(312513250)].Value;
    }

    public override int ChildCount()
    {
        return this.nodes.Count;
    }

    public override SceneNode this[int index]
    {
        get
        {
            SceneNode node = this.nodes[index];
            node.SetParent(this);
            return node;
        }

        set
        {
            // Null is rejected before the list is touched.
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            value.SetParent(null);
            this.nodes[index] = value;
        }
    }

    public override void InsertChild(int index, SceneNode node)
    {
        node.SetParent(null);
        this.nodes.Insert(index, node);
    }

    public override int AddChild(SceneNode node)
    {
        node.SetParent(null);
        this.nodes.Add(node);
        // The new child's index is the last position in the list.
        return this.ChildCount() - 1;
    }

    public override void RemoveChild(SceneNode node)
    {
        this.nodes.Remove(node);
    }

    public override void ClearChildren()
    {
        this.nodes.Clear();
    }

    public void SetProxyValue(string key, long offset, Type type)
    {
        // A key other than the three registered ones throws KeyNotFoundException.
        this.proxies[key].SetLocation(offset, type);
    }
}
