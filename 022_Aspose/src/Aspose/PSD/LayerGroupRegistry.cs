/*
 * Keeps linked layers in groups through two maps: one from each layer's unique key to a group id,
 * and one from each id to its layers. Id 0 means ungrouped, and an unknown key reads as 0. A group
 * left with a single member is dissolved.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;

namespace Aspose.PSD
{
    internal sealed class LayerGroupRegistry
    {
        private readonly Dictionary<short, List<Layer>> groups;
        private Dictionary<string, short> groupIds;
        private short lastGroupId;

        public LayerGroupRegistry()
        {
            this.lastGroupId = 0;
            this.groups = new Dictionary<short, List<Layer>>();
            this.groupIds = new Dictionary<string, short>();
        }

        public int GetGroupCount()
        {
            return this.groups.Count;
        }

        public short GetGroupId(Layer a)
        {
            short num;
            this.groupIds.TryGetValue(a.GetUniqueKey(), out num);
            return num;
        }

        public void SetGroupId(Layer a, short b)
        {
            this.groupIds[a.GetUniqueKey()] = b;
        }

        public short AddGroup(Layer[] a)
        {
            // A new group takes the id after the highest one seen, and each layer first leaves any
            // group it was in.
            short linkedLayerId = this.lastGroupId = (short)(this.lastGroupId + 1);
            foreach (var layer in a)
            {
                this.Ungroup(layer);
                this.SetGroupId(layer, linkedLayerId);
                this.AddToGroup(layer, linkedLayerId);
            }
            return linkedLayerId;
        }

        public void Ungroup(Layer a)
        {
            if (this.GetGroupId(a) <= 0)
                return;
            this.RemoveFromGroup(a);
            this.SetGroupId(a, (short)0);
        }

        public Layer[] GetLayers(short a)
        {
            List<Layer> linkedLayers;
            if (this.groups.TryGetValue(a, out linkedLayers))
                return linkedLayers.ToArray();
            return null;
        }

        /// <summary>
        /// Rebuilds groups from the ids already stored for the given layers and forgets the ids of
        /// unlisted layers. Null or fewer than two layers discards every id. lastGroupId ends at
        /// the highest id met.
        /// </summary>
        public void Rebuild(Layer[] a)
        {
            this.groups.Clear();
            this.lastGroupId = 0;
            Dictionary<string, short> dictionary = new Dictionary<string, short>();
            if (a != null && a.Length > 1)
            {
                foreach (var layer in a)
                {
                    var num = GetGroupId(layer);
                    AddToGroup(layer, num);
                    dictionary[layer.GetUniqueKey()] = num;
                }
            }
            this.groupIds = dictionary;
        }

        private void AddToGroup(Layer a, short b)
        {
            // Ids of zero or below are not stored, and a layer added twice is kept once.
            if (b <= 0)
                return;
            this.lastGroupId = b > this.lastGroupId ? b : this.lastGroupId;
            List<Layer> layerList;
            if (!this.groups.TryGetValue(b, out layerList))
                this.groups[b] = layerList = new List<Layer>();
            if (layerList.Contains(a))
                return;
            layerList.Add(a);
        }

        private void RemoveFromGroup(Layer a)
        {
            short key = 0;
            // Removes the layer from the first group holding it. A group still holding two or more
            // members stays.
            foreach (var linkedItem in this.groups)
            {
                if (linkedItem.Value.Contains(a))
                {
                    linkedItem.Value.Remove(a);
                    if (linkedItem.Value.Count > 1)
                    {
                        break;
                    }

                    key = linkedItem.Key;
                    break;
                }
            }
            // Otherwise the group is deleted and its last member, if any, is marked ungrouped:
            // ungrouping A from a group of A and B leaves B with id 0. Once no groups are left,
            // ids restart from 1.
            if (key > 0)
            {
                var linkedLayers = this.groups[key];
                if (linkedLayers.Count > 0)
                    this.SetGroupId(linkedLayers[0], (short)0);
                this.groups.Remove(key);
            }
            if (this.groups.Count != 0)
                return;
            this.lastGroupId = 0;
        }
    }
}
