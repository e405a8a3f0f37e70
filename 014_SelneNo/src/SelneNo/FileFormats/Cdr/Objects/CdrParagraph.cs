/*
 * Graphic object that refers to its text by an integer index instead of holding the text itself.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrParagraph : CdrGraphicObject
{
    private int _textIndex;

    [JsonProperty]
    public int TextIndex
    {
        get => this._textIndex;
        set => this._textIndex = value;
    }
}
