/// <summary>
/// Exposes a namespace and prefix; Resolve tests a prefix and local name against an oug context.
/// </summary>
internal interface IQualifiedNameResolver{string GetNamespace();string GetPrefix();bool Resolve(string prefix,string localName,oug context);}
