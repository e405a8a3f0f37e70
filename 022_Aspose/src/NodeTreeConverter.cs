/*
 * Turns schema definitions into a graph of SchemaGraphNode objects through AddSchema, then into a
 * tree of SchemaNode models. Convert resets the collections, builds the root node and walks it
 * with BuildModel. The other public methods feed single definitions into an existing node's
 * properties, items or child slots. Each passes the node already in that slot to AddSchema, so the
 * slot's current content is handed on rather than dropped.
 */
using System.Collections.Generic;

internal sealed partial class NodeTreeConverter
{
    private SchemaGraphNode rootNode;
    private NamedItemCollection nodes = new NamedItemCollection();
    private Dictionary<SchemaGraphNode, SchemaNode> models = new Dictionary<SchemaGraphNode, SchemaNode>();

    public NodeTreeConverter()
    {
    }

    public SchemaNode Convert(SchemaDefinition schema)
    {
        nodes = new NamedItemCollection();
        rootNode = AddSchema(null, schema);
        models = new Dictionary<SchemaGraphNode, SchemaNode>();
        return BuildModel(rootNode);
    }

    public void ConvertDictionary(IDictionary<string, SchemaDefinition> source, IDictionary<string, SchemaGraphNode> target)
    {
        if (source != null)
        {
            foreach (KeyValuePair<string, SchemaDefinition> entry in source)
            {
                ConvertEntry(target, entry.Key, entry.Value);
            }
        }
    }

    public void ConvertEntry(IDictionary<string, SchemaGraphNode> target, string key, SchemaDefinition schema)
    {
        SchemaGraphNode existing;
        target.TryGetValue(key, out existing);
        // A missing key gives AddSchema a null node; the result always overwrites the key.
        target[key] = AddSchema(existing, schema);
    }

    public void ConvertItem(SchemaGraphNode parent, int index, SchemaDefinition schema)
    {
        // When index is past the end, the new node is appended at the end rather than placed at
        // index; for example, with 2 items and index 5 it lands at position 2.
        SchemaGraphNode existing = parent.GetItems().Count > index ? parent.GetItems()[index] : null;
        SchemaGraphNode node = AddSchema(existing, schema);
        if (parent.GetItems().Count <= index)
        {
            parent.GetItems().Add(node);
            return;
        }
        parent.GetItems()[index] = node;
    }

    public void SetPrimaryChild(SchemaGraphNode parent, SchemaDefinition schema)
    {
        parent.SetAdditionalProperties(AddSchema(parent.GetAdditionalProperties(), schema));
    }

    public void SetSecondaryChild(SchemaGraphNode parent, SchemaDefinition schema)
    {
        parent.SetAdditionalItems(AddSchema(parent.GetAdditionalItems(), schema));
    }

    /// <summary>
    /// Memoised per graph node. The model is stored before its children are built, so a cycle
    /// returns the same partly built model instead of recursing forever.
    /// </summary>
    private SchemaNode BuildModel(SchemaGraphNode node)
    {
        SchemaNode model;
        if (models.TryGetValue(node, out model))
        {
            return model;
        }

        model = SchemaNode.Combine(node.GetSchemas());
        models[node] = model;

        foreach (KeyValuePair<string, SchemaGraphNode> property in node.GetProperties())
        {
            // Property, pattern and tuple collections are created only when the node has at least
            // one entry, so an empty node leaves them null.
            if (model.Properties() == null)
            {
                model.Properties(new Dictionary<string, SchemaNode>());
            }
            model.Properties()[property.Key] = BuildModel(property.Value);
        }

        foreach (KeyValuePair<string, SchemaGraphNode> patternProperty in node.GetPatternProperties())
        {
            if (model.PatternProperties() == null)
            {
                model.PatternProperties(new Dictionary<string, SchemaNode>());
            }
            model.PatternProperties()[patternProperty.Key] = BuildModel(patternProperty.Value);
        }

        foreach (SchemaGraphNode item in node.GetItems())
        {
            if (model.TupleItems() == null)
            {
                model.TupleItems(new List<SchemaNode>());
            }
            model.TupleItems().Add(BuildModel(item));
        }

        // AdditionalProperties feeds ItemSchema and AdditionalItems feeds AdditionalSchema.
        if (node.GetAdditionalProperties() != null)
        {
            model.ItemSchema(BuildModel(node.GetAdditionalProperties()));
        }

        if (node.GetAdditionalItems() != null)
        {
            model.AdditionalSchema(BuildModel(node.GetAdditionalItems()));
        }

        return model;
    }
}
