/// <summary>
/// Extends IHeaderProvider; Resolve looks up a name against a document, returning an IStringList.
/// </summary>
internal interface IPropertyResolver:IHeaderProvider{IStringList Resolve(IDrawingDocument document,string name);}
