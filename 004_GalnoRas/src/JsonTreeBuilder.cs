/*
 * Turns JSON array text into a list of MailContainer nodes, each holding a name and a list of
 * labelled ValueHolder4 items. Parse passes the root to ParseJson, which decides per array how to
 * read its children. Object children go through ParseNode, and object-valued properties inside
 * them go through ParseJValue. Array-valued properties there recurse back into ParseJson, which
 * builds a nested tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

internal sealed class JsonTreeBuilder
{
    private readonly string _jsonValue;

    internal JsonTreeBuilder(string jsonValue)
    {
        _jsonValue = jsonValue;
    }

    internal List<MailContainer> Parse()
    {
        // JArray.Parse throws if the root of the text is not a JSON array.
        var parsedSchema = JArray.Parse(_jsonValue);
        return ParseJson(parsedSchema);
    }

    private List<MailContainer> ParseJson(JArray _parsedSchema)
    {
        var DataList = new List<MailContainer>();
        // If the array holds any object, only its object children are read and other tokens are
        // skipped. An empty array falls to the last branch and yields an empty list.
        if (_parsedSchema.Children<JObject>().Count() != 0)
        {
            foreach (JObject property in _parsedSchema.Children<JObject>())
            {
                MailContainer data = ParseNode(property);
                DataList.Add(data);
            }
            return DataList;
        }
        else if (_parsedSchema.Children<JArray>().Count() != 0)
        {
            // Nested arrays are flattened: each inner array's containers are appended to this list
            // instead of being nested.
            foreach (JArray property in _parsedSchema)
            {
                List<MailContainer> DataListParse = ParseJson(property);
                DataList.AddRange(DataListParse);
            }
            return DataList;
        }
        else
        {
            // In the remaining case, each scalar becomes a container with one unlabelled item.
            foreach (JToken property in _parsedSchema)
            {
                MailContainer data = ParseNode(property);
                DataList.Add(data);
            }
            return DataList;
        }
    }

    private MailContainer ParseNode(JToken _parsedSchema)
    {
        var schemaData = new MailContainer();
        schemaData.SetItems(new List<ValueHolder4>());
        if (_parsedSchema is JObject)
        {
            foreach (JProperty property in ((_parsedSchema as JObject)).Properties())
            {
                if (property.Value is JValue)
                {
                    JValue jValue = property.Value as JValue;
                    // JSON null values are skipped.
                    if (!jValue.HasValues && jValue.Value != null)
                    {
                        // RawValue and Type are kept as labelled items with their original value
                        // type. Any other scalar becomes the container name, so when there are
                        // several, the last one wins.
                        if (property.Name == "RawValue")
                        {
                            var propData = new ValueHolder4();
                            propData.SetLabel(property.Name);
                            propData.SetPayload(jValue.Value);
                            schemaData.GetItems().Add(propData);
                        }
                        else if (property.Name == "Type")
                        {
                            var propData = new ValueHolder4();
                            propData.SetLabel(property.Name);
                            propData.SetPayload(jValue.Value);
                            schemaData.GetItems().Add(propData);
                        }
                        else
                            schemaData.SetName(jValue.Value.ToString());
                    }
                }
                else if (property.Value is JObject)
                {
                    JObject jObject = property.Value as JObject;
                    // An object-valued property is flattened into this container's items;
                    // array-valued properties at this level are not read.
                    ParseJValue(jObject, schemaData.GetItems());
                }
            }
            return schemaData;
        }
        else
        {
            JValue jValue = _parsedSchema as JValue;
            var propData = new ValueHolder4();
            // A token that is not a scalar leaves the payload null.
            propData.SetPayload(jValue?.Value);
            schemaData.GetItems().Add(propData);
            return schemaData;
        }
    }

    private void ParseJValue(JToken _parsedSchema, List<ValueHolder4> Properties)
    {
        JObject jObject;
        if (_parsedSchema is JObject)
            jObject = _parsedSchema as JObject;
        else
            jObject = null;

        if (jObject != null)
            foreach (JProperty property in jObject.Properties())
            {
                if (property.Value is JValue)
                {
                    JValue jValue = property.Value as JValue;
                    if (!jValue.HasValues && jValue.Value != null)
                    {
                        var propData = new ValueHolder4();
                        propData.SetLabel(property.Name);
                        // Scalars here are stored as strings, so {"Size":3} gives Size="3", unlike
                        // RawValue and Type.
                        propData.SetPayload(jValue.Value.ToString());
                        Properties.Add(propData);
                    }
                }
                else if (property.Value is JArray)
                {
                    var propData = new ValueHolder4();
                    propData.SetLabel(property.Name);
                    // An array becomes a nested list of containers used as the payload;
                    // object-valued properties at this depth are not read.
                    propData.SetPayload(ParseJson(property.Value as JArray));
                    Properties.Add(propData);
                }
            }

    }
}
