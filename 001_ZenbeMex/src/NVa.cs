/*
 * Builds an OfficeMath tree for a document from markup read through a Lua reader. e wraps a string
 * in a new Lua, f builds a one-off NVa holding the document, reader and warning callback, and
 * Convert creates the root node and hands it to ReadChildren. ReadChildren walks element names
 * recursively: it creates one OfficeMath per recognised element, reads that element's attributes
 * through helper methods, and recurses into its children. AppendToParent then decides whether the
 * finished node needs an argument wrapper. Identifiers, operators, numbers and text become Cambria
 * Math runs, and problems are reported only when a warning callback is supplied.
 */
using ZenbeMex;
using ZenbeMex.Math;
using System;
using System.Collections.Generic;

/// <summary>
/// All fields are readonly and set once; every recursive call shares the one reader, so the order
/// in which helpers call it matters.
/// </summary>
internal sealed class NVa
{
	internal static OfficeMath e(string mathMl, Document document, IWarningCallback warningCallback)
	{
		// Passes a null dictionary to the Lua constructor and the markup string as given.
		return NVa.f(new Lua(mathMl, (IDictionary<string, string>)null), document, warningCallback);
	}

	internal static OfficeMath f(Lua reader, Document document, IWarningCallback warningCallback)
	{
		return new NVa(document, warningCallback, reader).Convert();
	}

	private NVa(Document document, IWarningCallback warningCallback, Lua reader)
	{
		this.document = document;
		this.warningCallback = warningCallback;
		this.reader = reader;
	}

	private OfficeMath Convert()
	{
		// The root is built before any children are read, and its MVa has no parent MVa, so the
		// parent chain ends here.
		OfficeMath officeMath = new OfficeMath(this.document, new cua());
		this.ReadChildren(new MVa(officeMath, this.reader.z(), null));
		return officeMath;
	}

	private void ReadChildren(MVa parent)
	{
		// Holds a value set by msub or msubsup/msubSup and carries it forward to the next mrow
		// sibling at this level, where it is used once and then reset to Undefined.
		Jta limitLocation = Jta.Undefined;
		DocumentBase document = parent.p().Document;
		// Each pass of the loop handles one child element for as long as reader.d accepts the name
		// from parent.q().
		while (this.reader.d(parent.q()))
		{
			string text = this.reader.z();
			OfficeMath officeMath;
			switch (text)
			{
			// These create no node: their children go into the same parent object under a new MVa,
			// and this level then returns, so later siblings are not handled here.
			case "msPre":
			case "mathsurround":
				this.ReadChildren(new MVa(parent.p(), parent.q(), parent));
				return;
			case "mfenced":
				// Most element kinds raise the value from r() by one through t() before creating
				// their node; CreateArgument, CreateScriptArgument and HasAllParts later read that
				// value to pick which slot the next child fills.
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new Uta());
				this.ReadStretchAttributes(officeMath);
				break;
			case "mfrac":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new Vta());
				this.ReadFractionAttributes(officeMath);
				break;
			case "omath":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new jua());
				break;
			case "msub":
				parent.t(parent.r() + 1);
				limitLocation = Jta.SubscriptSuperscript;
				officeMath = new OfficeMath(document, new iua());
				break;
			case "msubSup":
			case "msubsup":
				parent.t(parent.r() + 1);
				// msubsup selects Jta.Subscript while msubSup selects Jta.Radical; msub above
				// selects SubscriptSuperscript.
				limitLocation = ((text == "msubsup") ? Jta.Subscript : Jta.Radical);
				officeMath = new OfficeMath(document, new hua());
				break;
			case "enclose":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new fua());
				break;
			case "omml":
				// omml calls parent.j() without raising the value from r(), and leaves officeMath
				// null so no recursion follows.
				parent.j();
				officeMath = null;
				break;
			case "mroot":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new gua());
				break;
			case "msqrt":
				parent.t(parent.r() + 1);
				officeMath = this.CreateRadicalWithDegree();
				break;
			case "mtable":
				parent.t(parent.r() + 1);
				officeMath = this.CreateMarkedObject();
				break;
			case "mtr":
				// mtr and cmd leave the value from r() unchanged, call h() or i() on the parent
				// instead, and NeedsWrapper never wraps them.
				officeMath = new OfficeMath(document, new aua());
				parent.h();
				break;
			case "cmd":
				officeMath = new OfficeMath(document, new Pta(MathObjectType.Argument));
				parent.i();
				break;
			case "mtd":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new Sta());
				this.ReadSpacingAttributes(officeMath);
				break;
			case "munder":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, this.CreateFromRowAttribute());
				break;
			case "mover":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, this.CreateFromTableAttribute());
				break;
			case "mphantom":
				parent.t(parent.r() + 1);
				officeMath = new OfficeMath(document, new eua());
				this.ReadBorderAttributes(officeMath);
				break;
			case "mrow":
				parent.t(parent.r() + 1);
				// CreateScriptArgument may read the children itself and return null; limitLocation
				// is cleared either way, so it affects only one mrow.
				officeMath = this.CreateScriptArgument(parent, limitLocation);
				limitLocation = Jta.Undefined;
				break;
			case "mi":
			case "mo":
			case "mn":
				parent.t(parent.r() + 1);
				// Only mi sets isIdentifier; mo and mn produce runs the same way, but without the
				// automatic top accent for multi-character text.
				this.AppendOperator(parent, text == "mi");
				officeMath = null;
				break;
			case "mtext":
				parent.t(parent.r() + 1);
				this.AppendTextRun(parent);
				officeMath = null;
				break;
			default:
				// Unrecognised names go to reader.Lua1RIg and produce no node.
				this.reader.Lua1RIg();
				officeMath = null;
				break;
			}
			if (officeMath != null)
			{
				// The child gets its own MVa, starting its own count. After its children are read,
				// w() on that MVa decides whether it is appended; AppendOperator calls x(true) on
				// the MVa it receives after folding a character into an Accent or GroupCharacter.
				MVa mva = new MVa(officeMath, text, parent);
				this.ReadChildren(mva);
				if (!mva.w())
				{
					this.AppendToParent(parent, officeMath, text);
				}
			}
		}
	}

	private void AppendToParent(MVa parent, Node node, string name)
	{
		// The parent's most recent child is used both for the function-argument test and to decide
		// whether it can take more content.
		OfficeMath officeMath = parent.p().LastChild as OfficeMath;
		if (NVa.NeedsWrapper(parent.p(), name, node, officeMath))
		{
			OfficeMath newChild;
			// The last child is reused only when the parent's type allows it and HasAllParts
			// reports enough parts; otherwise a new wrapper from CreateArgument is appended first.
			// Example: under a Subscript parent built from msub with the value from r() at 2,
			// HasAllParts returns true, so the node joins the existing last child.
			if (NVa.CanReuseLast(parent.p().C().Nta1RId(), officeMath) && NVa.HasAllParts(parent.q(), parent.r()))
			{
				newChild = (OfficeMath)parent.p().LastChild;
			}
			else
			{
				newChild = this.CreateArgument(parent);
				if (newChild != null)
				{
					parent.p().AppendChild<OfficeMath>(newChild);
				}
			}
			// When CreateArgument returned null after a warning, the node is not appended at all.
			if (newChild != null)
			{
				newChild.AppendChild(node);
				return;
			}
		}
		else
		{
			parent.p().AppendChild(node);
		}
	}

	private static bool NeedsWrapper(OfficeMath parent, string name, Node node, OfficeMath last)
	{
		// The wrapper test holds when Nta1RIe() is true on the parent, or when the node follows a
		// Function that so far has one child.
		bool flag = parent.C().Nta1RIe() || NVa.IsFunctionArgument(node, last);
		bool flag2 = name != "mrow" && name != "mtr" && name != "cmd";
		// mrow, mtr and cmd are never wrapped, and neither is anything whose parent object is a
		// Pta.
		return flag2 && !(parent.C() is Pta) && flag;
	}

	private static bool IsFunctionArgument(Node node, OfficeMath last)
	{
		OfficeMath officeMath = node as OfficeMath;
		// Requires last to be a Function with exactly one child node, and the new node to be a Run
		// or an Argument-type OfficeMath.
		return last != null && (last.C().Nta1RId() == MathObjectType.Function && (node is Run || (officeMath != null && officeMath.C().Nta1RId() == MathObjectType.Argument)) && last.GetChildNodes(NodeType.Any, false).Count == 1);
	}

	private static bool CanReuseLast(MathObjectType type, OfficeMath last)
	{
		if (last == null)
		{
			return false;
		}
		// BorderBox, Phantom and the three script types always allow reuse; Radical allows it only
		// when last holds a Pta that is not a Degree; every other type returns false.
		switch (type)
		{
		case MathObjectType.BorderBox:
		case MathObjectType.Phantom:
		case MathObjectType.Subscript:
		case MathObjectType.SubSuperscript:
		case MathObjectType.Supercript:
			return true;
		case MathObjectType.Radical:
			if (last.C() is Pta && last.C().Nta1RId() != MathObjectType.Degree)
			{
				return true;
			}
			break;
		}
		return false;
	}

	private OfficeMath CreateMarkedObject()
	{
		// Built for mtable, with o(true) set on the Zta before it is wrapped.
		Zta zta = new Zta();
		zta.o(true);
		return new OfficeMath(this.document, zta);
	}

	private OfficeMath CreateRadicalWithDegree()
	{
		// Built for msqrt: the node starts with an empty Degree child, so content appended later
		// follows it, and key 15540 is set to true.
		OfficeMath officeMath = new OfficeMath(this.document, new gua());
		OfficeMath officeMath2 = new OfficeMath(this.document, new Pta(MathObjectType.Degree));
		officeMath.C().h(15540, true);
		officeMath.AppendChild<OfficeMath>(officeMath2);
		return officeMath;
	}

	/// <summary>
	/// Enclose never counts as complete, msubsup/msubSup need 3, the two-part names need 2,
	/// mphantom and msqrt need 1, and any other name is always complete. Example: msubsup with
	/// count 2 returns false, so AppendToParent appends a new wrapper.
	/// </summary>
	private static bool HasAllParts(string name, int count)
	{
		switch (name)
		{
		case "enclose":
			return false;
		case "msubsup":
		case "msubSup":
			return count >= 3;
		case "mfenced":
		case "mfrac":
		case "mroot":
		case "omath":
		case "msub":
			return count >= 2;
		case "mphantom":
		case "msqrt":
			return count >= 1;
		default:
			return true;
		}
	}

	private void AppendOperator(MVa parent, bool isIdentifier)
	{
		// Both attributes are read before the content and are null when absent.
		string text = this.reader.i("accent", null);
		string text2 = this.reader.i("accentunder", null);
		string value = OVa.f(this.reader.w());
		bool flag = false;
		// The MVa checked for an accent target comes from m(), or from n() when m() is null.
		MVa mva = parent.m();
		if (mva == null)
		{
			mva = parent.n();
		}
		// A single character is stored as the enclosing Accent's or GroupCharacter's character
		// under keys 15040 or 15280 instead of becoming a run, but only when that MVa's r() value
		// is 1.
		if (value.Length == 1 && mva != null && mva.r() == 1)
		{
			if (mva.p().C().Nta1RId() == MathObjectType.Accent)
			{
				mva.p().C().h(15040, value[0]);
				flag = true;
				// For an Argument parent, x(true) is called on its MVa, and ReadChildren checks
				// w() on that MVa before appending.
				if (parent.p().C().Nta1RId() == MathObjectType.Argument)
				{
					parent.x(true);
				}
			}
			if (mva.p().C().Nta1RId() == MathObjectType.GroupCharacter)
			{
				mva.p().C().h(15280, value[0]);
				flag = true;
				if (parent.p().C().Nta1RId() == MathObjectType.Argument)
				{
					parent.x(true);
				}
			}
		}
		if (!flag)
		{
			// Otherwise the text becomes a Cambria Math run, with any accentunder value converted
			// through Nua.s.
			Run run = new Run(this.document, value);
			run.h().kb("Cambria Math");
			if (text2 != null)
			{
				run.h().na(Nua.s(text2));
			}
			// A multi-character mi whose accent value fails VO.d is given accent top.
			if (!VO.d(text) && isIdentifier && value.Length > 1)
			{
				text = "top";
			}
			// The value "false" applies no accent; other values go through OVa.d, and a null
			// result is reported as a misplaced accent attribute.
			if (VO.d(text) && text != "false")
			{
				QVa position = OVa.d(text);
				if (position != null)
				{
					run.h().Ub(position.c());
					run.h().Sb(position.d());
				}
				else
				{
					this.WarnAttribute("accent", text);
				}
			}
			// The name passed here comes from reader.z(), so NeedsWrapper sees that name.
			this.AppendToParent(parent, run, this.reader.z());
		}
	}

	/// <summary>
	/// Picks the wrapper type from the parent's object type and its r() value. Example: under a
	/// Fraction, 0 gives Numerator and any other value gives Denominator; under a SubSuperscript,
	/// 0, 1 and 2 give Argument, SubscriptPart and SuperscriptPart, and higher values stay
	/// Argument.
	/// </summary>
	private OfficeMath CreateArgument(MVa parent)
	{
		MathObjectType mathObjectType = MathObjectType.Argument;
		switch (parent.p().C().Nta1RId())
		{
		case MathObjectType.Fraction:
			mathObjectType = ((parent.r() == 0) ? MathObjectType.Numerator : MathObjectType.Denominator);
			break;
		case MathObjectType.Subscript:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SubscriptPart;
			}
			break;
		case MathObjectType.Supercript:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SuperscriptPart;
			}
			break;
		case MathObjectType.SubSuperscript:
			if (parent.r() == 0)
			{
				mathObjectType = MathObjectType.Argument;
			}
			else if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SubscriptPart;
			}
			else if (parent.r() == 2)
			{
				mathObjectType = MathObjectType.SuperscriptPart;
			}
			break;
		case MathObjectType.PreSubSuperscript:
			if (parent.r() == 0)
			{
				mathObjectType = MathObjectType.Argument;
			}
			else if (parent.u())
			{
				if (parent.s() >= 2)
				{
					this.Warn(WarningType.DataLoss, "msPre object has more than two child elements of type element/argument, that is wrong mml construction");
					return null;
				}
				// v() selects SubscriptPart; otherwise the slot is SuperscriptPart.
				mathObjectType = (parent.v() ? MathObjectType.SubscriptPart : MathObjectType.SuperscriptPart);
			}
			else
			{
				this.Warn(WarningType.DataLoss, "one element is missed. msPre object must have two child elements: base and subscript and superscript parts");
				return null;
			}
			break;
		case MathObjectType.Radical:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Degree;
			}
			break;
		case MathObjectType.LowerLimit:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Limit;
			}
			break;
		case MathObjectType.UpperLimit:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Limit;
			}
			break;
		case MathObjectType.Matrix:
			// Matrix parents get an aua node, the same type mtr creates, instead of a Pta.
			return new OfficeMath(this.document, new aua());
		default:
			mathObjectType = MathObjectType.Argument;
			break;
		}
		return new OfficeMath(this.document, new Pta(mathObjectType));
	}

	/// <summary>
	/// Unlike CreateArgument, Function parents give FunctionName at 0, PreSubSuperscript follows
	/// the SubSuperscript rule without warnings, and Delimiter and GroupCharacter take a plain
	/// Argument. Any other parent type returns null after handling the content itself.
	/// </summary>
	private OfficeMath CreateScriptArgument(MVa parent, Jta limitLocation)
	{
		MathObjectType mathObjectType = MathObjectType.Argument;
		Nta nta = parent.p().C();
		switch (nta.Nta1RId())
		{
		case MathObjectType.Fraction:
			mathObjectType = ((parent.r() == 0) ? MathObjectType.Numerator : MathObjectType.Denominator);
			break;
		case MathObjectType.Subscript:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SubscriptPart;
			}
			break;
		case MathObjectType.Supercript:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SuperscriptPart;
			}
			break;
		case MathObjectType.PreSubSuperscript:
		case MathObjectType.SubSuperscript:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.SubscriptPart;
			}
			if (parent.r() == 2)
			{
				mathObjectType = MathObjectType.SuperscriptPart;
			}
			break;
		case MathObjectType.Radical:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Degree;
			}
			break;
		case MathObjectType.Function:
			if (parent.r() == 0)
			{
				mathObjectType = MathObjectType.FunctionName;
			}
			break;
		case MathObjectType.UpperLimit:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Limit;
			}
			break;
		case MathObjectType.LowerLimit:
			if (parent.r() == 1)
			{
				mathObjectType = MathObjectType.Limit;
			}
			break;
		case MathObjectType.Delimiter:
		case MathObjectType.GroupCharacter:
			break;
		default:
			// The mrow content is first offered to TryCreateNary; if that declines, its children
			// are read straight into the parent, and WrapFunction then folds any U+2061
			// function-application sequence among them into a Function.
			if (!this.TryCreateNary(parent, limitLocation))
			{
				this.ReadChildren(new MVa(parent.p(), "mrow", parent));
				this.WrapFunction(parent.p());
			}
			return null;
		}
		return new OfficeMath(this.document, new Pta(mathObjectType));
	}

	/// <summary>
	/// Example: children [s, i, n, U+2061, x] give index 3; the children from index 2 onward are
	/// replaced by one Function whose name holds n and whose argument holds x.
	/// </summary>
	private void WrapFunction(OfficeMath parent)
	{
		int num = NVa.IndexOfFunctionApplication(parent);
		if (num < 0)
		{
			return;
		}
		OfficeMath child = this.CreateFunction(parent, num);
		NVa.RemoveChildrenFrom(parent, num);
		parent.AppendChild<OfficeMath>(child);
	}

	private OfficeMath CreateFunction(OfficeMath parent, int index)
	{
		OfficeMath officeMath = new OfficeMath(this.document, new Wta());
		OfficeMath officeMath2 = new OfficeMath(this.document, new Pta(MathObjectType.FunctionName));
		OfficeMath officeMath3 = new OfficeMath(this.document, new Pta(MathObjectType.Argument));
		officeMath.AppendChild<OfficeMath>(officeMath2);
		officeMath.AppendChild<OfficeMath>(officeMath3);
		bool flag = false;
		// Only the child just before the first U+2061 becomes the name; every single-character
		// U+2061 child is skipped and later children go into the argument. Nodes are deep-cloned
		// because RemoveChildrenFrom then deletes the originals.
		for (int i = System.Math.Max(index - 1, 0); i < parent.GetChildNodes(NodeType.Any, false).Count; i++)
		{
			Node node = parent.GetChildNodes(NodeType.Any, false)[i];
			string text = node.GetText();
			if (text.Length == 1 && text[0] == '\u2061')
			{
				flag = true;
			}
			else if (!flag)
			{
				officeMath2.AppendChild(node.Clone(true));
			}
			else
			{
				officeMath3.AppendChild(node.Clone(true));
			}
		}
		return officeMath;
	}

	private void AppendTextRun(MVa parent)
	{
		// Works like the run path in AppendOperator, but sets n(true), applies no accent and
		// always appends under the name mtext.
		string accentUnder = this.reader.i("accentunder", null);
		string text = OVa.f(this.reader.w());
		Run run = new Run(this.document, text);
		run.h().n(true);
		run.h().kb("Cambria Math");
		if (accentUnder != null)
		{
			run.h().na(Nua.s(accentUnder));
		}
		this.AppendToParent(parent, run, "mtext");
	}

	private static void RemoveChildrenFrom(OfficeMath parent, int index)
	{
		// Removes children from the end down to index − 1 (or 0), the same range CreateFunction
		// copied.
		for (int i = parent.GetChildNodes(NodeType.Any, false).Count - 1; i >= System.Math.Max(index - 1, 0); i--)
		{
			parent.GetChildNodes(NodeType.Any, false).RemoveAt(i);
		}
	}

	private static int IndexOfFunctionApplication(OfficeMath parent)
	{
		// Returns the first child whose whole text is the single character U+2061, or −1.
		for (int i = 0; i < parent.GetChildNodes(NodeType.Any, false).Count; i++)
		{
			string text = parent.GetChildNodes(NodeType.Any, false)[i].GetText();
			if (text.Length == 1 && text[0] == '\u2061')
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Replaces the parent's last child with a bua object when that child is a three-part
	/// SubSuperscript or a two-part LowerLimit, UpperLimit or Subscript. The first character of its
	/// first part becomes key 15045 and limitLocation becomes key 15510. The remaining parts are
	/// cloned in; for two-part sources, key 15530 is set and the second part's children are cloned
	/// into a new SubscriptPart.
	/// </summary>
	private bool TryCreateNary(MVa parent, Jta limitLocation)
	{
		OfficeMath officeMath = parent.p().LastChild as OfficeMath;
		if (officeMath == null)
		{
			return false;
		}
		NodeCollection childNodes = officeMath.GetChildNodes(NodeType.Any, false);
		bool flag = NVa.IsCompleteSubSuperscript(officeMath);
		if (!flag && !NVa.IsLimitOrSubscriptPair(officeMath))
		{
			return false;
		}
		OfficeMath officeMath2 = new OfficeMath(this.document, new bua());
		Nta nta = officeMath2.C();
		parent.p().AppendChild<OfficeMath>(officeMath2);
		string text = childNodes[0].GetText();
		if (VO.d(text))
		{
			nta.h(15045, text[0]);
		}
		nta.h(15510, limitLocation);
		if (flag)
		{
			officeMath2.AppendChild(childNodes[1].Clone(true));
			officeMath2.AppendChild(childNodes[2].Clone(true));
		}
		else
		{
			nta.h(15530, true);
			OfficeMath officeMath3 = new OfficeMath(this.document, new Pta(MathObjectType.SubscriptPart));
			foreach (Node node in ((CompositeNode)childNodes[1]).GetChildNodes(NodeType.Any, false))
			{
				officeMath3.AppendChild(node.Clone(true));
			}
			officeMath2.AppendChild<OfficeMath>(officeMath3);
		}
		officeMath.Remove();
		OfficeMath officeMath4 = new OfficeMath(this.document, new Pta(MathObjectType.Argument));
		// The mrow's own children are read into a new Argument, which is appended after the cloned
		// parts.
		this.ReadChildren(new MVa(officeMath4, "mrow", parent));
		officeMath2.AppendChild<OfficeMath>(officeMath4);
		return true;
	}

	private static bool IsCompleteSubSuperscript(OfficeMath officeMath)
	{
		return officeMath.C().Nta1RId() == MathObjectType.SubSuperscript && officeMath.GetChildNodes(NodeType.Any, false).Count == 3;
	}

	private static bool IsLimitOrSubscriptPair(OfficeMath officeMath)
	{
		MathObjectType mathObjectType = officeMath.C().Nta1RId();
		return (mathObjectType == MathObjectType.LowerLimit || mathObjectType == MathObjectType.UpperLimit || mathObjectType == MathObjectType.Subscript) && officeMath.GetChildNodes(NodeType.Any, false).Count == 2;
	}

	/// <summary>
	/// Used for mover: loops while reader.r() is true until z() gives "mtable"; a B() value of
	/// "false" selects Ota, and anything else, including no match, selects kua.
	/// </summary>
	private Nta CreateFromTableAttribute()
	{
		bool flag = false;
		while (this.reader.r())
		{
			if (this.reader.z() == "mtable")
			{
				flag = (this.reader.B() == "false");
				break;
			}
		}
		if (!flag)
		{
			return new kua();
		}
		return new Ota();
	}

	/// <summary>
	/// Used for munder: a "false" value for the entry named mtr yields an Xta whose key 15290 is
	/// lua.Bottom; otherwise the result is a Yta.
	/// </summary>
	private Nta CreateFromRowAttribute()
	{
		bool flag = false;
		string text;
		while (this.reader.r())
		{
			text = this.reader.z();
			if (text == "mtr")
			{
				flag = (this.reader.B() == "false");
				break;
			}
		}
		Nta nta;
		if (flag)
		{
			Xta xta = new Xta();
			xta.h(15290, lua.Bottom);
			nta = xta;
		}
		else
		{
			nta = new Yta();
		}
		return nta;
	}

	/// <summary>
	/// linethickness is parsed by OVa.b with 1.0 as its second argument and tested by Fs.j, and a
	/// bevelled value of "false" sets Skewed; other names are ignored without warning.
	/// </summary>
	private void ReadFractionAttributes(OfficeMath officeMath)
	{
		while (this.reader.r())
		{
			string text = this.reader.z();
			if (text != null)
			{
				if (text == "linethickness")
				{
					if (Fs.j(OVa.b(this.reader.B(), 1.0)))
					{
						officeMath.C().h(15460, Ita.NoBar);
					}
				}
				else if (text == "bevelled" && this.reader.B() == "false")
				{
					officeMath.C().h(15460, Ita.Skewed);
				}
			}
		}
	}

	private void ReadBorderAttributes(OfficeMath officeMath)
	{
		while (this.reader.r())
		{
			// The flag is true for a three-character value starting with '0'; frame, columnlines
			// and rowlines store it under separate keys, and any other name is reported.
			bool b = this.reader.B().Length == 3 && this.reader.B()[0] == '0';
			string text = this.reader.z();
			if (text == "frame")
			{
				officeMath.C().h(15450, b);
			}
			else if (text == "columnlines")
			{
				officeMath.C().h(15330, b);
			}
			else if (text == "rowlines")
			{
				officeMath.C().h(15340, b);
			}
			else
			{
				this.WarnElement("mphantom", this.reader.z());
			}
		}
	}

	/// <summary>
	/// stretchy, minsize and maxsize go to separate keys through SetCharacterProperty; any other
	/// name is reported.
	/// </summary>
	private void ReadStretchAttributes(OfficeMath officeMath)
	{
		while (this.reader.r())
		{
			string text = this.reader.z();
			if (text == "stretchy")
			{
				this.SetCharacterProperty(officeMath, 15180);
			}
			else if (text == "minsize")
			{
				this.SetCharacterProperty(officeMath, 15190);
			}
			else if (text == "maxsize")
			{
				this.SetCharacterProperty(officeMath, 15200);
			}
			else
			{
				this.WarnElement("mfenced", this.reader.z());
			}
		}
	}

	/// <summary>
	/// A one-character value stores that character, an empty value stores '\0', and a longer value
	/// leaves the key unchanged.
	/// </summary>
	private void SetCharacterProperty(OfficeMath officeMath, int key)
	{
		string text = this.reader.B();
		if (text.Length == 1)
		{
			officeMath.C().h(key, text[0]);
		}
		if (text == string.Empty)
		{
			officeMath.C().h(key, '\0');
		}
	}

	private void ReadSpacingAttributes(OfficeMath officeMath)
	{
		// Four keys start as true; ApplySpacing can turn each one off.
		officeMath.C().h(15050, true);
		officeMath.C().h(15060, true);
		officeMath.C().h(15080, true);
		officeMath.C().h(15070, true);
		bool flag = false;
		// Only the first mspace entry is applied and later ones are ignored; entries with other
		// names are reported.
		while (this.reader.r())
		{
			bool flag2 = this.reader.z() == "mspace";
			if (flag2 && !flag)
			{
				this.ApplySpacing(officeMath);
				flag = true;
			}
			else if (!flag2)
			{
				this.WarnElement("mtd", this.reader.z());
			}
		}
	}

	private void ApplySpacing(OfficeMath officeMath)
	{
		// Tokens are split on the separators with empty entries dropped; each known token sets one
		// key, and each unknown token gets its own warning. Example: "thickmathspace foo" sets
		// 15120 and reports foo.
		string[] array = this.reader.B().Split(NVa.Separators, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			string text = array[i];
			switch (text)
			{
			case "thickmathspace":
				officeMath.C().h(15120, true);
				continue;
			case "mediummathspace":
				officeMath.C().h(15100, true);
				continue;
			case "smallmathspace":
				officeMath.C().h(15110, true);
				continue;
			case "verythinmathspace":
				officeMath.C().h(15090, true);
				continue;
			case "false":
				officeMath.C().h(15060, false);
				continue;
			case "falsefalse":
				officeMath.C().h(15050, false);
				continue;
			case "falsefalsefalse":
				officeMath.C().h(15070, false);
				continue;
			case "truefalsefalse":
				officeMath.C().h(15080, false);
				continue;
			}
			this.WarnAttribute("mspace", text);
		}
	}

	private void WarnAttribute(string name, string value)
	{
		this.Warn(WarningType.UnexpectedContent, string.Format("Attribute '{0}' in incorrect location. Value of found attribute is '{1}'.", name, value));
	}

	private void WarnElement(string name, string value)
	{
		this.Warn(WarningType.UnexpectedContent, string.Format("Element '{0}' in incorrect location. Value of found element is '{1}'.", value, name));
	}

	private void Warn(WarningType type, string description)
	{
		// Without a callback, warnings are dropped and conversion carries on.
		if (this.warningCallback != null)
		{
			this.warningCallback.Warning(new WarningInfo(type, WarningSource.MathML, description));
		}
	}

	private static readonly char[] Separators = new char[]
	{
		' ',
		'\t',
		'\r',
		'\n'
	};

	private readonly Lua reader;

	private readonly Document document;

	private readonly IWarningCallback warningCallback;
}
