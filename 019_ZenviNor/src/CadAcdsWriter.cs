/// <summary>
/// Writes an entity's CadAcds list as a block of attributes framed by two resource-string markers
/// under code 0. The first item's type name goes out under code 2 and each later one under code 0;
/// each name is followed by that item's xdata code/value pairs. Values tagged Cad310 are split into
/// chunks of at most 254 characters, each written as its own attribute, while other values are
/// written whole.
/// </summary>
internal sealed class CadAcdsWriter : IEldeTixRenderer
{
    public void Render(ZenviNor.FileFormats.Cad.EldeTix a, CadFileWriter b)
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadBaseAcds item;
        // When the list is null or empty nothing is written, not even the framing markers.
        if (a.CadAcds != null && a.CadAcds.Count > 0)
        {
            b.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
            // True only for the first item, so that item's type name is written under code 2
            // instead of 0.
            bool flag = true;
            foreach (ZenviNor.FileFormats.Cad.CadObjects.CadBaseAcds current in a.CadAcds)
            {
                if (flag)
                {
                    item = current;
                    ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName typeName = item.TypeName;
                    b.WriteAttribute(2, typeName.ToString());
                    flag = false;
                }
                else
                {
                    item = current;
                    ZenviNor.FileFormats.Cad.CadConsts.CadAcdsTypeName typeName = item.TypeName;
                    b.WriteAttribute(0, typeName.ToString());
                }
                if (item.XdataContainer.Xdatas.Count > 0)
                {
                    foreach (ZenviNor.FileFormats.Cad.CadObjects.CadXdata current2 in item.XdataContainer.Xdatas)
                    {
                        foreach (ZenviNor.FileFormats.Cad.CadCodeValue current3 in current2.DataList)
                        {
                            if (current3.Attribute == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad310)
                            {
                                string value = current3.Value;
                                int num = 0;
                                // num is where the next chunk starts and num2 is the chunk limit;
                                // for example, a 600-character value gives chunks of 254, 254 and
                                // 92.
                                int num2 = 254;
                                for (int i = 0; i < value.Length; i++)
                                {
                                    // The length is clamped to what remains, so once num reaches
                                    // the end the substring is empty and the loop breaks; i only
                                    // bounds the number of passes.
                                    string text = value.Substring(num, (num2 > value.Length - num) ? (value.Length - num) : num2);
                                    if (text.Length == 0)
                                    {
                                        break;
                                    }
                                    b.WriteAttribute(current3.Attribute, text);
                                    num += text.Length;
                                }
                            }
                            else
                            {
                                b.WriteAttribute(current3.Attribute, current3.Value);
                            }
                        }
                    }
                }
            }
            // The closing marker is written once, after every item.
            b.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
        }
    }
}
