/*
 * Holds a list of SceneNode children and a set of named DeferredValue proxies, and only these two
 * fields are serialized, using Newtonsoft.Json opt-in mode. Stored children have their parent
 * cleared, and the indexer getter sets the parent to this list each time a child is read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ProxyNodeList2 : PaperSettings, IElementContainer
{

        [JsonProperty]
        private Dictionary<string, DeferredValue> proxies;

        [JsonProperty]
        private IList<SceneNode> nodes;

        public override HeaderCollection GetAttributes()
        {
            // Throws KeyNotFoundException if the fixed key is missing, and InvalidCastException if
            // its value is not a HeaderCollection.
            return (HeaderCollection)proxies[StringDecoder.DecodeString(312513250)].Value;
        }

        public override int ChildCount()
        {
            return nodes.Count;
        }

        public override SceneNode this[int index]
        {
            get
            {
                SceneNode node = nodes[index];
                node.SetParent(this);
                return node;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                value.SetParent(null);
                nodes[index] = value;
            }
        }

        public override void InsertChild(int index, SceneNode item)
        {
            item.SetParent(null);
            nodes.Insert(index, item);
        }

        public override int AddChild(SceneNode item)
        {
            item.SetParent(null);
            nodes.Add(item);
            // Returns the index of the appended item, which is one less than the new count.
            return ChildCount() - 1;
        }

        public override void RemoveChild(SceneNode item)
        {
            // Removing or clearing children leaves the parent of those nodes as it was.
            nodes.Remove(item);
        }

        public override void ClearChildren()
        {
            nodes.Clear();
        }

        public void SetProxyProperty(string name, long value, Type type)
        {
            proxies[name].SetLocation(value, type);
        }
}
