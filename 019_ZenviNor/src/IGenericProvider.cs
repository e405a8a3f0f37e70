/// <summary>
/// Extends IMeshData2; T is restricted to reference types, so GetInstance may return null.
/// </summary>
internal interface IGenericProvider<T>:IMeshData2 where T:class{T GetInstance();}
