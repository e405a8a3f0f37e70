/*
 * A single shared terminal ExpressionNode: visiting it only calls the visitor's esyk, and
 * transforming it by any matrix returns the same instance unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class NoOpVisitor : ExpressionNode
{
	private static readonly NoOpVisitor instance = new NoOpVisitor();

	private NoOpVisitor()
	{
	}

	public override void VisitDocument(ExpressionVisitor visitor)
	{
		visitor.esyk();
	}

	public override ExpressionNode VisitNode(TransformMatrix matrix)
	{
		return this;
	}

	[SpecialName]
	public override bool IsTerminal()
	{
		return true;
	}

	public static NoOpVisitor GetInstance()
	{
		return instance;
	}
}
