/*
 * Stores a typed item list and an open flag; with opt-in serialization, Newtonsoft.Json writes
 * only the private list and IsOpen.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelneNo.Xmp.Types.Derived;

[JsonObject(MemberSerialization.OptIn)]
public partial class XmpChoise<T> : XmpTypeBase
{
    [JsonProperty]
    private List<T> items;
    private bool isOpen;

    [JsonProperty]
    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    [JsonConstructor]
    public XmpChoise() => items = new List<T>();
}
