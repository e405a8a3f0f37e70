/*
 * Basic comparison node exposing text, a read-only node name, a change type, a style, attribute
 * key/value pairs and style change records. GetAsposeObject returns the underlying library object
 * as an untyped object.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Html.Contracts.Style;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal interface IComparisonNode
{
    string Text { get; set; }

    string NodeName { get; }

    object GetAsposeObject();

    ChangeType Type { get; set; }

    IComparisonStyle Style { get; set; }

    List<KeyValuePair<string, string>> Attributes { get; set; }

    StyleChangeInfo[] StyleChanged { get; set; }
}
