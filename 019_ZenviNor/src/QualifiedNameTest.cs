/*
 * Matches a document node against a name made of an optional first part and a required second
 * part, comparing names ignoring case.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ZenviNor.CadExceptions;

internal sealed class QualifiedNameTest : DualNameEntry
{
	public override int GetVersion()
	  => 4;

	/// <summary>
	/// Without a first name the location is the second name alone.
	/// </summary>
	public override string GetLocation()
	{
		if (FirstName() != null)
			return string.Format(ResourceStrings2.GetString(-923506585), FirstName(), SecondName());
		return SecondName();
	}

	public override int GetFlags()
	  => 1;

	/// <summary>
	/// A null node never matches. With a first name, an empty one tests only that the node has no
	/// namespace, one special resource value compares only the local name, and any other value is
	/// resolved to a namespace through the target's owner, where an unresolved or unmatched
	/// namespace gives false.
	/// </summary>
	public override bool Verify(IDrawingDocument node, string name)
	{
		if (node == null)
			return false;
		if (FirstName() != null)
		{
			if (FirstName().Length == 0)
				return string.IsNullOrEmpty(node.GetNamespace());
			if (FirstName() == ResourceStrings2.GetString(-923336345))
				return node.GetLocalName().Equals(
				  SecondName(), StringComparison.InvariantCultureIgnoreCase);
			if (GetTarget() != null && GetTarget().GetOwner3() != null)
			{
				var ns = GetTarget().GetOwner3().GetNamespaceResolver().LookupNamespace(FirstName());

				if (ns != null)
					if (ns.Equals(node.GetNamespace()))
						return node.GetLocalName().Equals(
						  SecondName(), StringComparison.InvariantCultureIgnoreCase);
			}
			return false;
		}
		// Without a first name, a node lacking a prefix is compared by title and a prefixed node
		// by local name.
		var nodeName = node.GetPrefix() == null ? node.GetTitle()
		  : node.GetLocalName();
		return nodeName.Equals(SecondName(), StringComparison.InvariantCultureIgnoreCase);
	}
}
