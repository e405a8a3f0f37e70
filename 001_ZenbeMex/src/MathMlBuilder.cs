/*
 * Builds OfficeMath content from MathML one element at a time. Each builder wraps one target
 * OfficeMath, the node kind it was made for, a link to its enclosing builder and a position
 * counter that callers set. AppendMathContent either appends a node straight to the target or
 * first places it in an argument child, which is reused or made by CreateArgument according to the
 * target's object type and the position. The scope lookups and the overflow counting walk the
 * outer chain until they reach a builder of a given kind. Data loss is reported through the
 * optional warning callback.
 */
using System.Linq;
using ZenbeMex.Math;
using ZenbeMex;
using Aspose;

internal sealed class MathMlBuilder
{
    private readonly OfficeMath mathObject;

    private readonly string nodeKind;

    private int position;

    private bool flag;

    private MathMlBuilder outer;

    private MathMlBuilder nested;

    private readonly Document document;

    private readonly IWarningCallback warningCallback;

    private int overflowCount;

    private int anchorIndex;

    /// <summary>
    /// Position and anchor index start at -1, meaning unset, and the nested link starts out
    /// pointing at this builder itself.
    /// </summary>
    internal MathMlBuilder(OfficeMath mathObject, string nodeKind, MathMlBuilder outer, Document document, IWarningCallback warningCallback)
    {
        this.mathObject = mathObject;
        this.nodeKind = nodeKind;
        this.SetOuter(outer);
        this.document = document;
        this.warningCallback = warningCallback;
        this.SetPosition(-1);
        anchorIndex = -1;
        this.SetNested(this);
    }

    /// <summary>
    /// Walks to the root builder through FindRoot; if no builder in the chain has the root kind,
    /// nothing is reset.
    /// </summary>
    internal void ResetOverflowCountOnRoot()
    {
        MathMlBuilder root = FindRoot();
        if (root != null)
        {
            root.ResetOverflowCount();
        }
    }

    internal void CountOverflowOnRoot()
    {
        MathMlBuilder root = FindRoot();
        if (root != null)
        {
            root.IncrementOverflowCount();
        }
    }

    /// <summary>
    /// Records the slot after the current position, and only on the first call, so later calls
    /// cannot move the anchor. Example: marked at position 2, the anchor is 3.
    /// </summary>
    internal void MarkAnchorIndex()
    {
        if (!HasAnchorIndex())
        {
            anchorIndex = GetPosition() + 1;
        }
    }

    /// <summary>
    /// Includes this builder in the search and returns null when no builder up the outer chain has
    /// the sought kind; FindNearestInnerScope differs only in the kind it seeks.
    /// </summary>
    internal MathMlBuilder FindNearestOuterScope()
    {
        MathMlBuilder builder = this;
        while (builder != null && builder.GetNodeKind() != StringTable.cgza(1247789551))
        {
            builder = builder.GetOuter();
        }
        return builder;
    }

    internal MathMlBuilder FindNearestInnerScope()
    {
        MathMlBuilder builder = this;
        while (builder != null && builder.GetNodeKind() != StringTable.cgza(1247789531))
        {
            builder = builder.GetOuter();
        }
        return builder;
    }

    /// <summary>
    /// A Matrix target accepts only one element name; any other element is dropped after a DataLoss
    /// warning. Otherwise, content that must be wrapped goes first to a script part found by depth,
    /// then to the reused last child when CanReuseLastChild and HasRoomForArgument both allow it,
    /// and only then to a new argument.
    /// </summary>
    internal void AppendMathContent(Node node, string elementName)
    {
        if (GetMathObject().fhfc().afrp() == MathObjectType.Matrix && elementName != StringTable.cgza(1247789526))
        {
            this.Warn(WarningType.DataLoss, string.Format(StringTable.cgza(1247789516), elementName));
            return;
        }
        if (this.ShouldWrapContent(elementName, node))
        {
            OfficeMath officeMath = this.FindMathObjectForDepth();
            if (officeMath == null)
            {
                OfficeMath lastChild = GetMathObject().LastChild as OfficeMath;
                if (CanReuseLastChild(GetMathObject().fhfc().afrp(), lastChild) && HasRoomForArgument(GetNodeKind(), GetPosition()))
                {
                    officeMath = (OfficeMath)GetMathObject().LastChild;
                }
                else
                {
                    officeMath = this.CreateArgument();
                    if (officeMath != null)
                    {
                        GetMathObject().AppendChild(officeMath);
                    }
                }
            }
            if (officeMath != null)
            {
                officeMath.AppendChild(node);
                return;
            }
        }
        else
        {
            GetMathObject().AppendChild(node);
        }
    }

    /// <summary>
    /// Depths below 2, including the -1 that GetScriptDepth returns for unrelated kinds, yield
    /// null. Otherwise the first direct child whose type matches the depth's parity is returned.
    /// Example: depth 3 selects SuperscriptPart, depth 4 selects SubscriptPart.
    /// </summary>
    internal OfficeMath FindMathObjectForDepth()
    {
        int num = this.GetScriptDepth();
        if (num < 2)
        {
            return null;
        }
        MathObjectType objType = GetScriptPartType(num);
        var enumerator = GetMathObject().GetChildNodes(NodeType.OfficeMath, false).GetEnumerator();
        while (enumerator.MoveNext())
        {
            OfficeMath officeMath = (OfficeMath)enumerator.Current;
            if (officeMath.MathObjectType == objType)
            {
                return officeMath;
            }
        }
        return null;
    }

    /// <summary>
    /// This is the inverse of the aqfz flag that ShouldWrapContent uses to decide on wrapping.
    /// </summary>
    internal bool IsStructured()
    {
        return !GetMathObject().fhfc().aqfz();
    }

    /// <summary>
    /// The children are copied to an array before RemoveAllChildren so that they survive removal.
    /// Afterwards the wrapper is the target's only child, and it holds one new argument that
    /// receives all the old children in their original order. The argument's type still comes from
    /// this builder's own object and position, not from the wrapper.
    /// </summary>
    internal void WrapChildrenInto(OfficeMath wrapper)
    {
        Node[] array = GetMathObject().GetChildNodes(NodeType.Any, false).ToArray();
        GetMathObject().RemoveAllChildren();
        GetMathObject().AppendChild(wrapper);
        OfficeMath officeMath = this.CreateArgument();
        wrapper.AppendChild(officeMath);
        foreach (Node child in array)
        {
            officeMath.AppendChild(child);
        }
    }

    /// <summary>
    /// True for one particular node kind whatever the object type, and otherwise only for the
    /// listed object types.
    /// </summary>
    internal bool IsCompositeObject()
    {
        if (GetNodeKind() == StringTable.cgza(1247789437))
        {
            return true;
        }
        switch (GetMathObject().MathObjectType)
        {
        case MathObjectType.BorderBox:
        case MathObjectType.Fraction:
        case MathObjectType.GroupCharacter:
        case MathObjectType.LowerLimit:
        case MathObjectType.UpperLimit:
        case MathObjectType.Phantom:
        case MathObjectType.Subscript:
        case MathObjectType.SubSuperscript:
        case MathObjectType.Superscript:
            return true;
        default:
            return false;
        }
    }

    internal OfficeMath GetMathObject()
    {
        return mathObject;
    }

    internal string GetNodeKind()
    {
        return nodeKind;
    }

    internal int GetPosition()
    {
        return position;
    }

    internal void SetPosition(int value)
    {
        position = value;
    }

    internal bool GetFlag()
    {
        return flag;
    }

    internal void SetFlag(bool value)
    {
        flag = value;
    }

    internal MathMlBuilder GetOuter()
    {
        return outer;
    }

    internal void SetOuter(MathMlBuilder value)
    {
        outer = value;
    }

    internal MathMlBuilder GetNested()
    {
        return nested;
    }

    internal void SetNested(MathMlBuilder value)
    {
        nested = value;
    }

    private bool HasAnchorIndex()
    {
        return this.anchorIndex != -1;
    }

    /// <summary>
    /// Returns how far the position has moved past the anchor. Example: anchor 3 and position 5
    /// give 2; with no anchor it returns -1.
    /// </summary>
    private int GetAnchorOffset()
    {
        if (this.anchorIndex == -1)
        {
            return -1;
        }
        return this.GetPosition() - this.anchorIndex;
    }

    /// <summary>
    /// Only one node kind has a script depth. An anchor takes precedence; without one, only a
    /// SubSuperscript target counts, at position minus 1, so position 3 gives depth 2.
    /// </summary>
    private int GetScriptDepth()
    {
        if (this.GetNodeKind() != StringTable.cgza(1247789417))
        {
            return -1;
        }
        if (this.HasAnchorIndex())
        {
            return this.GetAnchorOffset();
        }
        if (this.GetMathObject().fhfc().afrp() != MathObjectType.SubSuperscript)
        {
            return -1;
        }
        return this.GetPosition() - 1;
    }

    /// <summary>
    /// The non-short-circuit &amp; means IsFunctionArgumentContinuation is always evaluated.
    /// Wrapping happens only when the target's aqfz flag is set or a function argument continues,
    /// the element name is none of the three excluded names, and the target's fhfc is not a
    /// MathObjectFilter.
    /// </summary>
    private bool ShouldWrapContent(string elementName, Node node)
    {
        OfficeMath lastChild = GetMathObject().LastChild as OfficeMath;
        bool flag = GetMathObject().fhfc().aqfz() || IsFunctionArgumentContinuation(node, lastChild);
        return (elementName != StringTable.cgza(1247789405) && elementName != StringTable.cgza(1247789526) && elementName != StringTable.cgza(1247789386) &&
            !(GetMathObject().fhfc() is MathObjectFilter)) & flag;
    }

    /// <summary>
    /// True only when the last child is a Function holding exactly one child and the incoming node
    /// is a Run or an Argument-type OfficeMath.
    /// </summary>
    private static bool IsFunctionArgumentContinuation(Node node, OfficeMath lastChild)
    {
        if (lastChild == null)
        {
            return false;
        }
        bool flag = lastChild.fhfc().afrp() == MathObjectType.Function;
        OfficeMath elem = node as OfficeMath;
        bool flag2 = node is Run || (elem != null && elem.fhfc().afrp() == MathObjectType.Argument);
        return lastChild.GetChildNodes(NodeType.Any, false).Count == 1 & flag & flag2;
    }

    /// <summary>
    /// Radical targets reuse the last child only when it is filter-based and not the Degree part,
    /// so a degree is never filled with base content.
    /// </summary>
    private static bool CanReuseLastChild(MathObjectType parentType, OfficeMath lastChild)
    {
        if (lastChild == null)
        {
            return false;
        }
        switch (parentType)
        {
        case MathObjectType.Accent:
        case MathObjectType.BorderBox:
        case MathObjectType.Phantom:
        case MathObjectType.Subscript:
        case MathObjectType.SubSuperscript:
        case MathObjectType.Superscript:
            return true;
        case MathObjectType.Radical:
            return lastChild.fhfc() is MathObjectFilter && lastChild.fhfc().afrp() != MathObjectType.Degree;
        default:
            return false;
        }
    }

    /// <summary>
    /// Odd depths map to SuperscriptPart and even depths, including 0, map to SubscriptPart.
    /// </summary>
    private static MathObjectType GetScriptPartType(int depth)
    {
        if (depth % 2 != 0)
        {
            return MathObjectType.SuperscriptPart;
        }
        return MathObjectType.SubscriptPart;
    }

    /// <summary>
    /// Returns true once the count reaches the threshold for the kind, and that result lets the
    /// last child be reused. A null kind always allows reuse and one kind never does. Example: a
    /// kind in the second group at count 1 returns false, so a new argument is made; at count 2 it
    /// returns true.
    /// </summary>
    private static bool HasRoomForArgument(string kind, int count)
    {
        if (kind == null)
        {
            return true;
        }
        if (kind == StringTable.cgza(1247789417))
        {
            return false;
        }
        if (kind == StringTable.cgza(1247789376) || kind == StringTable.cgza(1247789342))
        {
            return count >= 3;
        }
        if (kind == StringTable.cgza(1247789362) || kind == StringTable.cgza(1247789325) || kind == StringTable.cgza(1247789437) ||
            kind == StringTable.cgza(1247789301) || kind == StringTable.cgza(1247789282))
        {
            return count >= 2;
        }
        if (kind == StringTable.cgza(1247789356) || kind == StringTable.cgza(1247789305))
        {
            return count >= 1;
        }
        return true;
    }

    /// <summary>
    /// The part type follows the target's object type and the position. For a Fraction, any
    /// position other than 0, including -1, gives Denominator. For SubSuperscript, positions
    /// outside 0 to 2 keep Argument. A Matrix target gets MatrixContent instead of a filter.
    /// </summary>
    private OfficeMath CreateArgument()
    {
        MathObjectType objType = MathObjectType.Argument;
        switch (GetMathObject().fhfc().afrp())
        {
        case MathObjectType.Fraction:
            objType = ((GetPosition() == 0) ? MathObjectType.Numerator : MathObjectType.Denominator);
            break;
        case MathObjectType.Subscript:
            if (GetPosition() == 1)
            {
                objType = MathObjectType.SubscriptPart;
            }
            break;
        case MathObjectType.Superscript:
            if (GetPosition() == 1)
            {
                objType = MathObjectType.SuperscriptPart;
            }
            break;
        case MathObjectType.SubSuperscript:
            if (GetPosition() == 0)
            {
                objType = MathObjectType.Argument;
            }
            else if (GetPosition() == 1)
            {
                objType = MathObjectType.SubscriptPart;
            }
            else if (GetPosition() == 2)
            {
                objType = MathObjectType.SuperscriptPart;
            }
            break;
        case MathObjectType.PreSubSuperscript:
            if (this.HasAnchorIndex())
            {
                objType = GetScriptPartType(this.GetAnchorOffset());
            }
            break;
        case MathObjectType.Radical:
            if (GetPosition() == 1)
            {
                objType = MathObjectType.Degree;
            }
            break;
        case MathObjectType.LowerLimit:
            if (GetPosition() == 1)
            {
                objType = MathObjectType.Limit;
            }
            break;
        case MathObjectType.UpperLimit:
            if (GetPosition() == 1)
            {
                objType = MathObjectType.Limit;
            }
            break;
        case MathObjectType.Matrix:
            return new OfficeMath(document, new MatrixContent());
        default:
            objType = MathObjectType.Argument;
            break;
        }
        return new OfficeMath(document, new MathObjectFilter(objType));
    }

    /// <summary>
    /// Returns null when no builder in the chain, this one included, has the root kind.
    /// </summary>
    private MathMlBuilder FindRoot()
    {
        MathMlBuilder builder = this;
        while (builder != null && builder.GetNodeKind() != StringTable.cgza(1247789279))
        {
            builder = builder.GetOuter();
        }
        return builder;
    }

    /// <summary>
    /// Returns the target's accent only when its afrq matches CharacterUtil.acgr of the character
    /// and its afrr is 0; in every other case it returns null.
    /// </summary>
    internal AccentCharacter GetCharacterAccent(char character)
    {
        AccentCharacter accent = GetMathObject().fhfc() as AccentCharacter;
        if (accent != null && accent.afrq() == CharacterUtil.acgr(character) && accent.afrr() == 0)
        {
            return accent;
        }
        return null;
    }

    private void ResetOverflowCount()
    {
        overflowCount = 0;
    }

    /// <summary>
    /// Requires the target's fhfc to be a MatrixRowNode, because any other type makes the cast
    /// throw. Every increment after the count passes faju replaces the row's holder with a new
    /// AlignmentHolder through fajt.
    /// </summary>
    private void IncrementOverflowCount()
    {
        overflowCount++;
        MatrixRowNode row = (MatrixRowNode)GetMathObject().fhfc();
        if (overflowCount > row.RowProperties().faju())
        {
            row.RowProperties().fajt(new AlignmentHolder());
        }
    }

    /// <summary>
    /// With no callback registered, the warning is discarded.
    /// </summary>
    private void Warn(WarningType type, string message)
    {
        if (warningCallback != null)
        {
            warningCallback.Warning(new WarningInfo(type, WarningSource.MathML, message));
        }
    }
}
