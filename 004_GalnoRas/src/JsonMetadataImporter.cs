/*
 * Reads JSON text from a stream or file and parses it into a tree of named containers. It converts
 * each container into metadata properties and then applies them to the package by matching names.
 * Each container supplies a "Type" code and a "RawValue" payload. Container types recurse into
 * their children, scalar and array types become PropertyValue instances, and type 16 builds an
 * array of typed values. Conversion errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Import;

internal sealed class JsonMetadataImporter : MetadataHolder
{
    private readonly JsonImportOptions options;

    internal JsonMetadataImporter(RootMetadataPackage package, JsonImportOptions options) : base(package)
    {
        this.options = options;
    }

    internal override void Save(Stream metadataStream)
    {
        string types;
        // Disposing the reader also closes the caller's stream.
        using (var stream = new StreamReader(metadataStream))
            types = stream.ReadToEnd();

        var data = new JsonTreeBuilder(types).Parse();
        List<MetadataProperty> properties = new List<MetadataProperty>();                
        foreach (var val in data)
          Import(val, properties);
        // When GetPackage() returns null, the parsed properties are discarded; otherwise each name
        // is passed as an equality predicate.
        foreach (MetadataProperty property in properties)
            GetPackage()?.SetProperties(o=> o.Name == property.Name, property.Value);
    }

    internal override void Save(string filePath)
    {
            var jsonParser = new JsonTreeBuilder(System.IO.File.ReadAllText(filePath));
            List<MetadataProperty> properties = new List<MetadataProperty>();
            var data = jsonParser.Parse();
            foreach (var val in data)
            {
                Import(val, properties);
            }
            foreach (MetadataProperty property in properties)
                GetPackage()?.SetProperties(o => o.Name == property.Name, property.Value);
      
    }

    /// <summary>
    /// Reads the type and raw payload from the container's items; a missing "Type" leaves 0, which
    /// matches no case, so nothing is added.
    /// </summary>
    private void Import(MailContainer data, List<MetadataProperty> metadataProperties)
    {
        try
        {
            var name = data.GetName();
            var type = 0;
            object value = null;
            foreach (var prop in data.GetItems())
            {
                switch (prop.GetLabel())
                {
                    case "Type":
                        type = Convert.ToInt32(prop.GetPayload());
                        break;
                    case "RawValue":
                        value = prop.GetPayload();
                        break;
                }
            }
            // Type 13 is a container whose payload is a list of child containers; each child is
            // imported into the same list, and the parent name is not used.
            if (type == 13)
            {
                if (value != null)
                    foreach (var json in value as List<MailContainer>)
                        Import(json, metadataProperties);
                return;
            }
            Import(name, type, value, metadataProperties);
        }
        catch (Exception e)
        {
            GalnoRas.Metadata.Logging.Logging.LogError("Import error: ", e);
            throw;
        }
    }
    /// <summary>
    /// Turns a raw payload into a PropertyValue by its type code: 1 string, 2 bool, 3 DateTime, 4
    /// TimeSpan, 5 int, 6 long, 7 double, 8 string array, 9 bytes, 10 double array, 11 int array,
    /// 12 long array, 15 Guid. Null, and codes 13, 14 or any other code, give null. Convert parses
    /// strings using the current culture.
    /// </summary>
    private PropertyValue Import(int type, object value)
    {
        if (value == null)
            return null;

        string data = value.ToString();

        switch (type)
        {
            case 1:
                return new PropertyValue(data);
            case 2:
                return new PropertyValue(Convert.ToBoolean(data));
            case 3:
                return new PropertyValue(Convert.ToDateTime(data));
            case 4:
                return new PropertyValue(TimeSpan.Parse(data));
            case 5:
                return new PropertyValue(Convert.ToInt32(data));
            case 6:
                return new PropertyValue(Convert.ToInt64(data));
            case 7:
                return new PropertyValue(Convert.ToDouble(data));
            case 8:
                List<string> list = new List<string>();
                // Flattens the items of every element container into one array, so nested lists
                // become a single list.
                foreach (var j in value as List<MailContainer>)
                    list.AddRange(j.GetItems().Select(o => o.GetPayload().ToString()));
                return new PropertyValue(list.ToArray());                   
            case 9:                    
                // Each character becomes one ASCII byte, and non-ASCII characters become '?'.
                return new PropertyValue(System.Text.Encoding.ASCII.GetBytes(value.ToString()));
            case 10:
                List<double> singlelist = new List<double>();
                foreach (var sa in value as List<MailContainer>)
                {
                    singlelist.AddRange(sa.GetItems().Select(o => Convert.ToDouble(o.GetPayload())));
                }
                return new PropertyValue(singlelist.ToArray());
            case 11:
                List<int> intlist = new List<int>();
                foreach (var ia in value as List<MailContainer>)
                {
                    intlist.AddRange(ia.GetItems().Select(o => Convert.ToInt32(o.GetPayload())));
                }
                return new PropertyValue(intlist.ToArray());
            case 12:
                List<long> longlist = new List<long>();
                foreach (var larr in value as List<MailContainer>)
                {
                    longlist.AddRange(larr.GetItems().Select(o => Convert.ToInt64(o.GetPayload())));
                }
                return new PropertyValue(longlist.ToArray());
            case 15:
                return new PropertyValue(Guid.Parse(data));
            case 13:
            case 14:
                return null;
        }

        return null;
    }

    /// <summary>
    /// Null payloads are skipped, so no property is produced for them.
    /// </summary>
    private void Import(string name, int type, object value, List<MetadataProperty> properties)
    {
        try
        {
            if (value == null)
                return;
            switch (type)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 15:
                    properties.Add(new MetadataProperty(name, Import(type, value)));
                    break;
                case 14:
                    foreach (var json in value as List<MailContainer>)
                        Import(json, properties);
                    break;
                // Each element holds a type code in item 0 and its raw value in item 1, and each
                // is converted by the typed Import into one entry of the resulting array.
                case 16:
                    List<PropertyValue> propertyValues = new List<PropertyValue>();
                    foreach (var v in value as List<MailContainer>)
                    {
                        propertyValues.Add(Import(Convert.ToInt32(v.GetItems()[0].GetPayload()), v.GetItems()[1].GetPayload()));
                    }
                    properties.Add(new MetadataProperty(name, new PropertyValue(propertyValues.ToArray())));
                    break;
            }
        }
        catch (Exception e)
        {
            GalnoRas.Metadata.Logging.Logging.LogError("Import error: ", e);
            throw;
        }
    }
}
