/// <summary>
/// Takes MathNode boxes and IValidatable lines through four Add overloads, and returns a
/// DocumentWriter3 from Create or a ReaderBase2 from Complete.
/// </summary>
internal interface IPageBuilder
{
    void Add(MathNode box);
    
    void Add(MathNode box, IValidatable line);
    
    void Add();
    
    IValidatable Get();
    
    void Clear();
    
    void Add(IValidatable line);
    
    DocumentWriter3 Create();
    
    ReaderBase2 Complete();
}
