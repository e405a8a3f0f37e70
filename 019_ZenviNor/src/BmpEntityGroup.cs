/*
 * Builds a named resource group that reads an optional float scale from a child of its root node.
 * It also collects every document item that passes EntityFilter, keeping each item's resolver as a
 * GeometryBuffer.
 */
using System;
using System.Collections.Generic;

internal sealed class BmpEntityGroup : CollectionBase2
{
    private float scale;
    private List<GeometryBuffer> entities;

    public BmpEntityGroup(
      ResourceContext context,
      string name)
      : base(context, name)
    {
        this.SetTypeName(ResourceStrings2.GetString(-923358209));
        TreeNode7 scaleNode = this.GetRoot().FindChild(ResourceStrings2.GetString(-923358264));
        // When the child node is absent the scale keeps its default of 0.
        if (scaleNode != null)
            this.SetScale(scaleNode.content.GetFloat(0));
        // The predicate is built once and stored in a static field, so later instances reuse the
        // same delegate.
        List<ResourceContext> matches = this.GetDocument().GetItems().FindAll(BmpEntityGroup.EntityFilter.predicateCache ?? (BmpEntityGroup.EntityFilter.predicateCache = new Predicate<ResourceContext>(BmpEntityGroup.EntityFilter.Instance.IsTargetEntity)));
        this.SetEntities(new List<GeometryBuffer>(matches.Count));
        foreach (ResourceContext item in matches)
            this.GetEntities().Add((GeometryBuffer)(object)item.GetResolver());
    }

    public float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }

    public List<GeometryBuffer> GetEntities()
    {
        return this.entities;
    }

    private void SetEntities(List<GeometryBuffer> value)
    {
        this.entities = value;
    }

    [Serializable]
    private sealed class EntityFilter
    {
        public static Predicate<ResourceContext> predicateCache;
        public static readonly BmpEntityGroup.EntityFilter Instance = new BmpEntityGroup.EntityFilter();

        internal bool IsTargetEntity(ResourceContext item)
        {
            // An item matches only when both its type key and its label equal the two fixed
            // resource strings.
            if (!(item.GetTypeKey() == ResourceStrings2.GetString(-923363772)))
                return false;
            return item.GetLabel() == ResourceStrings2.GetString(-923358227);
        }
    }
}
