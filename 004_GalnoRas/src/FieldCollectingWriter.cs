/*
 * Collects writer output as named document fields. Text from the write methods builds up in one
 * buffer. Rename starts a field by setting its name and clearing the buffer. Flush ends the field
 * by adding a DocumentField with that name and the buffered text to the caller's list, then resets
 * both. Calls must run Rename, then the writes, then Flush, because Flush uses whatever name is
 * current, null included.
 */
using System;using System.Collections.Generic;
/// <summary>
/// SetReady wraps text in the start and end markers only for PlainText output. Open appends only
/// when the format equals the enum's default value. IsReady always returns false, and Dispose and
/// Reset do nothing.
/// </summary>
internal sealed class FieldCollectingWriter:SearchOutputWriter{[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly string startMarker;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly string endMarker;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly List<GalnoRas.Search.Common.DocumentField>fields;[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private readonly System.Text.StringBuilder buffer=new System.Text.StringBuilder();[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private string fieldName;public FieldCollectingWriter(GalnoRas.Search.Options.OutputFormat outputFormat,string prefix,string suffix,List<GalnoRas.Search.Common.DocumentField>target):base(outputFormat){startMarker=prefix;endMarker=suffix;fields=target;}public override void Dispose(){}[System.Runtime.CompilerServices.SpecialName]
public override bool IsReady(){return(false);}public override void SetReady(string text){if(this.OutputFormat()==GalnoRas.Search.Options.OutputFormat.PlainText){Append(startMarker);Append(text);Append(endMarker);}else{Append(text);}}public override void SetOutputFormat(string text){Append(text);}public override void Open(string text){if(this.OutputFormat()==default(GalnoRas.Search.Options.OutputFormat)){Append(text);}}public override void Write(string text){Append(text);}public override void Rename(string name){fieldName=name;buffer.Clear();}public override void Flush(){string value=buffer.ToString();GalnoRas.Search.Common.DocumentField field=new GalnoRas.Search.Common.DocumentField(fieldName,value);fieldName=null;buffer.Clear();fields.Add(field);}public override void Reset(){}private void Append(string text){this.buffer.Append(text);}}
