/// <summary>
/// Visitor that receives one VisitableNode per Visit call.
/// </summary>
internal interface IVisitor4
{
    void Visit(VisitableNode node);

}
