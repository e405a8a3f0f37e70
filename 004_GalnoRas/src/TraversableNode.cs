/*
 * Accept wraps the base traversal in the visitor's EnterNode and LeaveNode calls.
 */
using System.Drawing.Drawing2D ;

sealed class TraversableNode:NodeContainer
{
public override void Accept(ElementVisitor2 a0)
{
a0.EnterNode (this);
base.Accept(a0);
a0.LeaveNode (this);
}

}
