/*
 * Holds a set of public integer, float and double option fields, with subclasses supplying a kind
 * code through GetKind and a value through GetValue and SetKind. ToString writes all fields except
 * Proxy into one diagnostic line.
 */
using System;

internal abstract class IntOptionBase
{
    public int InlineRun;
    public int RightIndent;
    public int FirstLineIndent;
    public int InlineRelative;
    public ProxyRecord Proxy;
    public int SpaceBefore;
    public int SpaceAfter;
    public int Alignment;
    public int ParsingNode;
    public int TabCount;
    /// <summary>
    /// These three fields start at 1, while the integer fields start at 0 and Proxy starts as null.
    /// </summary>
    public float Scale = 1F;
    public double AngleX = 1.0;
    public double Ratio = 1.0;
    public int NodeKind;
    public int OriginPosition;

    public abstract int GetKind();

    public override string ToString()
    {
        string text = String.Empty;
        // Only kind codes 0, 1, 3 and 4 get names. Any other code, 2 included, prints an empty
        // XAlign value.
        switch (GetKind())
        {
            case 0:
                text = "Default";
                break;
            case 1:
                text = "Sq";
                break;
            case 3:
                text = "Tight";
                break;
            case 4:
                text = "Through";
                break;
        }
        // Labels are fixed text and differ from the field names; for example, RightIndent follows
        // "InlineChar:" and TabCount follows "Size:".
        return "First- InlineRun:" + InlineRun.ToString() + " InlineChar:" + RightIndent.ToString() + " InlineRel:" + InlineRelative.ToString() + " FloatRun:" + FirstLineIndent.ToString() + " FloatTableRun:" + SpaceBefore.ToString() + " FloatChar:" + SpaceAfter.ToString() + " FloatRel:" + Alignment.ToString() + " ParsingNode:" + ParsingNode.ToString() + " ScaleX:" + Scale.ToString() + " AngleX:" + AngleX.ToString() + " AngleY:" + Ratio.ToString() + " XAlign:" + text + " Size:" + TabCount.ToString() + " NodeType:" + NodeKind.ToString() + " OriginPos:" + OriginPosition.ToString();
    }

    public abstract object GetValue();
    public abstract void SetKind(object value);
}
