/*
 * Parses material library text into ObjMaterial objects by matching line keywords against
 * properties registered through reflection. The static constructor walks the instance properties
 * of ObjMaterial and MaterialSettings2 and maps each keyword to the property whose
 * MetadataAttribute value keys that keyword's table entry. ReadMaterials reads line by line,
 * starts a new material at each material-name line, and hands other lines to ApplyProperty, which
 * converts the rest of the line to the property's type. Keywords without a registered property are
 * kept as extra properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZenviNor.FileFormats.Obj.Mtl;

internal sealed class MtlReader : MaterialReaderBase
{
    /// <summary>
    /// Maps each MaterialMapKind to the keywords that name it in a line. Dissolve,
    /// DisplacementTexopt and BumpTexopt have two keywords each, and every keyword becomes a
    /// separate lookup key for the same property.
    /// </summary>
    private static readonly Dictionary<object, string[]> MaterialKeywords = new Dictionary<object, string[]>
    {
        {
            MaterialMapKind.Ambient,
            new string[1] { ResourceStrings2.GetString(-923460554) }
        },
        {
            MaterialMapKind.Diffuse,
            new string[1] { ResourceStrings2.GetString(-923460547) }
        },
        {
            MaterialMapKind.Specular,
            new string[1] { ResourceStrings2.GetString(-923460604) }
        },
        {
            MaterialMapKind.Transmittance,
            new string[1] { ResourceStrings2.GetString(-923460597) }
        },
        {
            MaterialMapKind.Ior,
            new string[1] { ResourceStrings2.GetString(-923460590) }
        },
        {
            MaterialMapKind.Emission,
            new string[1] { ResourceStrings2.GetString(-923460583) }
        },
        {
            MaterialMapKind.Shininess,
            new string[1] { ResourceStrings2.GetString(-923460128) }
        },
        {
            MaterialMapKind.Illum,
            new string[1] { ResourceStrings2.GetString(-923460105) }
        },
        {
            MaterialMapKind.Dissolve,
            new string[2]
            {
                ResourceStrings2.GetString(-923349890),
                ResourceStrings2.GetString(-923460101)
            }
        },
        {
            MaterialMapKind.Roughtness,
            new string[1] { ResourceStrings2.GetString(-923460158) }
        },
        {
            MaterialMapKind.Metallic,
            new string[1] { ResourceStrings2.GetString(-923460151) }
        },
        {
            MaterialMapKind.Sheen,
            new string[1] { ResourceStrings2.GetString(-923460144) }
        },
        {
            MaterialMapKind.ClearcoatThickness,
            new string[1] { ResourceStrings2.GetString(-923460185) }
        },
        {
            MaterialMapKind.ClearcoatRoughness,
            new string[1] { ResourceStrings2.GetString(-923460178) }
        },
        {
            MaterialMapKind.Anisotropy,
            new string[1] { ResourceStrings2.GetString(-923460172) }
        },
        {
            MaterialMapKind.AnisotropyRotation,
            new string[1] { ResourceStrings2.GetString(-923460168) }
        },
        {
            MaterialMapKind.AmbientTexopt,
            new string[1] { ResourceStrings2.GetString(-923460213) }
        },
        {
            MaterialMapKind.DisplacementTexopt,
            new string[2]
            {
                ResourceStrings2.GetString(-923460194),
                ResourceStrings2.GetString(-923460255)
            }
        },
        {
            MaterialMapKind.DiffuseTexopt,
            new string[1] { ResourceStrings2.GetString(-923460234) }
        },
        {
            MaterialMapKind.SpecularHighlightTextopt,
            new string[1] { ResourceStrings2.GetString(-923460231) }
        },
        {
            MaterialMapKind.BumpTexopt,
            new string[2]
            {
                ResourceStrings2.GetString(-923460276),
                ResourceStrings2.GetString(-923460259)
            }
        },
        {
            MaterialMapKind.AlphaTexopt,
            new string[1] { ResourceStrings2.GetString(-923460318) }
        },
        {
            MaterialMapKind.ReflectionTexopt,
            new string[1] { ResourceStrings2.GetString(-923460298) }
        },
        {
            MaterialMapKind.RoughnessTexopt,
            new string[1] { ResourceStrings2.GetString(-923460293) }
        },
        {
            MaterialMapKind.MetallicTexopt,
            new string[1] { ResourceStrings2.GetString(-923460338) }
        },
        {
            MaterialMapKind.SheenTexopt,
            new string[1] { ResourceStrings2.GetString(-923460335) }
        },
        {
            MaterialMapKind.EmissiveTexopt,
            new string[1] { ResourceStrings2.GetString(-923459868) }
        },
        {
            MaterialMapKind.NormalTexopt,
            new string[1] { ResourceStrings2.GetString(-923459849) }
        }
    };

    /// <summary>
    /// The same scheme for texture options; it is applied to MaterialSettings2 properties when a
    /// map keyword's value is parsed.
    /// </summary>
    private static readonly Dictionary<object, string[]> TextureOptionKeywords = new Dictionary<object, string[]>
    {
        {
            TextureOption.BlendU,
            new string[1] { ResourceStrings2.GetString(-923459844) }
        },
        {
            TextureOption.BlendV,
            new string[1] { ResourceStrings2.GetString(-923459890) }
        },
        {
            TextureOption.Clamp,
            new string[1] { ResourceStrings2.GetString(-923459888) }
        },
        {
            TextureOption.Sharpness,
            new string[1] { ResourceStrings2.GetString(-923459933) }
        },
        {
            TextureOption.BumpMultiplier,
            new string[1] { ResourceStrings2.GetString(-923459914) }
        },
        {
            TextureOption.OriginOffset,
            new string[1] { ResourceStrings2.GetString(-923459908) }
        },
        {
            TextureOption.Scale,
            new string[1] { ResourceStrings2.GetString(-923459965) }
        },
        {
            TextureOption.Turbulence,
            new string[1] { ResourceStrings2.GetString(-923459958) }
        },
        {
            TextureOption.Type,
            new string[1] { ResourceStrings2.GetString(-923459951) }
        },
        {
            TextureOption.Imfchan,
            new string[1] { ResourceStrings2.GetString(-923459995) }
        },
        {
            TextureOption.BrightnessContrast,
            new string[1] { ResourceStrings2.GetString(-923459978) }
        },
        {
            TextureOption.Colorspace,
            new string[1] { ResourceStrings2.GetString(-923459972) }
        },
        {
            TextureOption.TextureResolution,
            new string[1] { ResourceStrings2.GetString(-923460022) }
        }
    };

    /// <summary>
    /// Only the static constructor adds entries here; ApplyProperty looks them up by exact keyword
    /// string.
    /// </summary>
    private static readonly Dictionary<string, PropertyInfo> MaterialProperties = new Dictionary<string, PropertyInfo>();

    private static readonly Dictionary<string, PropertyInfo> TextureOptionProperties = new Dictionary<string, PropertyInfo>();

    /// <summary>
    /// Static field initializers run before this body, so both keyword tables are complete when
    /// registration reads them.
    /// </summary>
    static MtlReader()
    {
        RegisterProperties(typeof(ObjMaterial), MaterialProperties, MaterialKeywords);
        RegisterProperties(typeof(MaterialSettings2), TextureOptionProperties, TextureOptionKeywords);
    }

    private static void RegisterProperties(Type type, Dictionary<string, PropertyInfo> properties, Dictionary<object, string[]> keywords)
    {
        PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (PropertyInfo propertyInfo in propertyInfos)
        {
            Attribute[] customAttributes = Attribute.GetCustomAttributes(propertyInfo);
            foreach (Attribute attribute in customAttributes)
            {
                // A property is registered through the first of its attributes that is a
                // MetadataAttribute whose GetValue result is a table key; the break then ends the
                // attribute scan, so later matching attributes are ignored.
                if (attribute is MetadataAttribute metadata && keywords.TryGetValue(metadata.GetValue(), out var value))
                {
                    string[] array = value;
                    foreach (string key in array)
                    {
                        // Dictionary.Add throws ArgumentException if two properties map to the
                        // same keyword string, which fails the static constructor and makes the
                        // type unusable.
                        properties.Add(key, propertyInfo);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each material collects properties until the next material-name line or the end of input. It
    /// is then appended to materials, and its list index is stored in indices under its name.
    /// Materials with an empty or null name, including the implicit one before the first name line,
    /// are dropped.
    /// </summary>
    internal void ReadMaterials(StreamReader reader, Dictionary<string, int> indices, List<ObjMaterial> materials)
    {
        ObjMaterial objMaterial = new ObjMaterial();
        string text;
        while ((text = reader.ReadLine()) != null)
        {
            string text2 = text.Trim();
            if (string.IsNullOrEmpty(text2))
            {
                continue;
            }

            if (text2.StartsWith(ResourceStrings2.GetString(-923331296)))
            {
                continue;
            }

            // A name line must be longer than six characters with a separator at index 6, so a
            // longer keyword that shares the same start is not taken as a new material; the name
            // is the text from index 7 on.
            if (text2.StartsWith(ResourceStrings2.GetString(-923460004)) && text2.Length > 6 && IsSeparator(text2[6]))
            {
                if (!string.IsNullOrEmpty(objMaterial.Name))
                {
                    // indices.Add throws ArgumentException when a second material reuses a name
                    // already stored.
                    indices.Add(objMaterial.Name, materials.Count);
                    materials.Add(objMaterial);
                }

                objMaterial = new ObjMaterial
                {
                    Name = text2.Substring(7)
                };
                continue;
            }

            // ApplyProperty consumes tokens from the front of text2 and returns null when the
            // keyword was handled. Otherwise it returns the keyword, and what remains of the line
            // becomes the extra property's value.
            string text3 = ApplyProperty(ref text2, objMaterial, MaterialProperties);
            if (text2.Trim().Length > 0 && text3 != null)
            {
                objMaterial.GetExtraProperties().Add(text3, text2);
            }
        }

        // The last material has no following name line to flush it, so it is added here.
        if (!string.IsNullOrEmpty(objMaterial.Name))
        {
            indices.Add(objMaterial.Name, materials.Count);
            materials.Add(objMaterial);
        }
    }

    /// <summary>
    /// Reads one keyword token and, if it maps to a property, parses the following tokens by the
    /// property's type and assigns them to target. A parse failure leaves the property unchanged
    /// but still returns null, so the line is not kept as an extra property. A mapped property of
    /// an unlisted type falls through and returns the keyword as if it were unknown.
    /// </summary>
    private string ApplyProperty(ref string line, object target, Dictionary<string, PropertyInfo> properties)
    {
        string text = ReadToken(ref line);
        if (properties.ContainsKey(text))
        {
            PropertyInfo propertyInfo = properties[text];
            Type propertyType = propertyInfo.PropertyType;
            if (propertyType == typeof(int))
            {
                if (TryReadInt(ref line, out var intValue))
                {
                    propertyInfo.SetValue(target, intValue);
                }

                return null;
            }

            if (propertyType == typeof(bool))
            {
                bool value = false;
                // Any token other than this resource string, including a missing one, sets the
                // property to false.
                if (ReadToken(ref line) == ResourceStrings2.GetString(-923284429))
                {
                    value = true;
                }

                propertyInfo.SetValue(target, value);
                return null;
            }

            if (propertyType == typeof(char))
            {
                string text2 = ReadToken(ref line);
                if (text2.Length > 0)
                {
                    char value2 = text2[0];
                    propertyInfo.SetValue(target, value2);
                }

                return null;
            }

            if (propertyType == typeof(string))
            {
                string text3 = ReadToken(ref line);
                if (text3.Length > 0)
                {
                    propertyInfo.SetValue(target, text3);
                }

                return null;
            }

            if (propertyType == typeof(double))
            {
                if (TryReadFloat(ref line, out var floatValue))
                {
                    // This is the second Dissolve keyword, and its value is stored inverted, e.g.
                    // 0.25 becomes 0.75; the first Dissolve keyword stores the value as read.
                    if (text == ResourceStrings2.GetString(-923460101))
                    {
                        floatValue = 1f - floatValue;
                    }

                    propertyInfo.SetValue(target, floatValue);
                }

                return null;
            }

            if (propertyType == typeof(MaterialSettings2))
            {
                MaterialSettings2 obj = new MaterialSettings2(false);
                // A fresh MaterialSettings2 receives at most one texture option, the one named by
                // the next token. The return value is discarded, so an unknown option token is
                // dropped, and the settings object is assigned even when nothing was set.
                ApplyProperty(ref line, obj, TextureOptionProperties);
                propertyInfo.SetValue(target, obj);
                return null;
            }

            if (propertyType == typeof(Obj2Values))
            {
                bool flag = TryReadFloat(ref line, out var x);
                // TryReadFloat sits on the left of &&, so it runs even when the first read failed
                // and the second token is always consumed. The value is assigned only when both
                // reads succeed.
                flag = TryReadFloat(ref line, out var y) && flag;
                if (flag)
                {
                    Obj2Values value3 = new Obj2Values(x, y);
                    propertyInfo.SetValue(target, value3);
                }

                return null;
            }

            if (propertyType == typeof(Obj3Values))
            {
                bool num = TryReadFloat(ref line, out var x);
                num = (TryReadFloat(ref line, out var y) && num);
                // The same pattern for three numbers; any single failure leaves the property
                // unchanged.
                num = (TryReadFloat(ref line, out var z) && num);
                if (num)
                {
                    Obj3Values value4 = new Obj3Values(x, y, z);
                    propertyInfo.SetValue(target, value4);
                }

                return null;
            }
        }

        return text;
    }
}
