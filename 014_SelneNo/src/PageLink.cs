#region Used Namespace
using System;
using System.Drawing;
using System.ComponentModel;
#endregion        

#region PageLink

/// <summary>
/// A link area on a page: its rectangle and either a target text or a jump action.
/// </summary>
[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
[Configuration(FormatKind.Internal)]
internal sealed class PageLink
{
    /// <summary>
    /// Field shows that this link is a target link.
    /// </summary>
    [Serialized]
    private Boolean isInternal;

    /// <summary>
    /// Field shows a text of the link.
    /// </summary>
    [Serialized]
    private String target;

    /// <summary>
    /// Field shows a link type (a text or an action).
    /// </summary>
    [Serialized]
    private JumpKind kind;

    /// <summary>
    /// Field shows a type of action in case of an external link.
    /// </summary>
    [Serialized]
    private Aspose.Rendering.GarmenixJumpType jumpType;

    /// <summary>
    /// Field shows an internal number of the necessary page 
    /// in case of an inner jump action carried out in the external
    /// link.
    /// </summary>
    [Serialized]
    private int pageNumber;

    /// <summary>
    /// Field shows a rectangle the link is concerned with. 
    /// </summary>	
    [Serialized]
    private RectangleF bounds = RectangleF.Empty;

    /// <summary>
    /// Parameterless constructor used only for deserialization; fields keep their initializers, so
    /// bounds stays empty and the rest are zero, null or false.
    /// </summary>
    [DefaultConstructor]
    private PageLink()
    {
    }

    /// <summary>
    /// Constructor of class. Sets params and makes external uri action.
    /// </summary>
    /// <param name="rect"> Rectangle location of hyper-text</param>
    /// <param name="uri">Uri to link.</param>
    public PageLink(RectangleF rect, String uri)
    {
        this.bounds = rect;
        // A root-relative uri marks an in-document target: the leading slash is dropped, so "/top"
        // is stored as "top" with isInternal set.
        if (UriPathUtil.IsRootRelative(uri))
        {
            this.isInternal = true;
            this.target = uri.Substring(1);
        }
        else
        {
            this.isInternal = false;
            this.target = uri;
        }
        // Uri links are always text links with no jump action and no page, so pageNumber is -1.
        this.kind = JumpKind.Text;
        this.jumpType = Aspose.Rendering.GarmenixJumpType.NoJump;
        this.pageNumber = -1;
    }

    /// <summary>
    /// Constructor of class. Sets params and makes external action.
    /// </summary>
    /// <param name="rect"> Rectangle location of hyper-text</param>
    /// <param name="type">Value of Pdf jump action.</param>
    public PageLink(RectangleF rect, Aspose.Rendering.GarmenixJumpType type)
    {
        // Action links carry no target text, so target stays null; equality and hashing both allow
        // for that.
        this.kind = JumpKind.Action;
        this.jumpType = type;
        this.bounds = rect;
        this.isInternal = true;
        this.pageNumber = -1;
    }

    /// <summary>
    /// Constructor of class. Sets params and makes external action.
    /// </summary>
    /// <param name="rect"> Rectangle location of hyper-text</param>
    /// <param name="num">Local pdf destination number.</param>
    public PageLink(RectangleF rect, int num)
    {
        // A page jump always uses PageNum; num is kept as given and not range-checked.
        this.kind = JumpKind.Action;
        this.jumpType = Aspose.Rendering.GarmenixJumpType.PageNum;
        this.bounds = rect;
        this.isInternal = true;
        this.pageNumber = num;
    }

    /// <summary>
    /// Compares all fields of this link with another one.
    /// </summary>
    /// <param name="second">Object to compare.</param>
    /// <returns>result of comparison.</returns>
    protected bool IsEqualTo(PageLink second)
    {         
        // Every field takes part, and the same fields feed GetHashCode; add any new field to both
        // so equal links keep equal hashes.
        return ((((((this.bounds.Equals(second.bounds)) && (this.isInternal.Equals(second.isInternal))) && (string.Equals(this.target, second.target)))) && (this.kind == second.kind))) && (this.jumpType == second.jumpType) && (this.pageNumber == second.pageNumber);
    }

    /// <summary>
    /// Equal operation.
    /// </summary>
    /// <param name="first">Left operand</param>
    /// <param name="second">Right operand</param>
    /// <returns>Result of compare.</returns>
    public static bool AreEqual(PageLink first, PageLink second)
    {
        // This compares references, since PageLink has no == operator, so the same instance, or
        // two nulls, returns true at once.
        if (first == second)
            return true;
        if (first == null && second == null)
            return true;
        else if (first == null || second == null)
            return false;           
        return first.IsEqualTo(second);
    }

    /// <summary>
    /// Equals realisation.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>Result of compare.</returns>
    public override bool Equals(object obj)
    {
        if ((object)obj == null) return false;
        if (ReferenceEquals(this, obj))
            return true;
        // An exact type check; the class is sealed, so this only rejects objects of other types.
        if (obj.GetType() != this.GetType())
            return false;
        return this.IsEqualTo((PageLink)obj);
    }

    /// <summary>
    /// Hash code for the link.
    /// </summary>
    /// <returns>Integer hash code.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by 397 and xoring mixes the fields in order; unchecked lets the product
            // wrap instead of throwing on overflow.
            var result = this.bounds.GetHashCode();
            result = (result * 397) ^ this.isInternal.GetHashCode();
            // A null target hashes as 0, matching string.Equals treating two nulls as equal.
            result = (result * 397) ^ (this.target != null ? this.target.GetHashCode() : 0);
            result = (result * 397) ^ (int)this.kind;
            result = (result * 397) ^ (int)this.jumpType;
            result = (result * 397) ^ this.pageNumber;
            return result;
        }
    }

    /// <summary>
    /// Return rectangle location of link.
    /// </summary>
    /// <returns>Rectangle location.</returns>
    public RectangleF ReadBounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Is link a target of anchor.
    /// </summary>
    /// <returns>True for target, false for source.</returns>
    public Boolean ReadIsInternal()
    {
        return this.isInternal;
    }

    /// <summary>
    /// Get text of link
    /// </summary>
    /// <returns>Text of link.</returns>
    public String ReadTarget()
    {
        return this.target;
    }

    /// <summary>
    /// Get link type.
    /// </summary>
    /// <returns>Type of link</returns>
    public JumpKind ReadKind()
    {
        return this.kind;
    }

    /// <summary>
    /// Get jump type.
    /// </summary>
    /// <returns>Type of jump.</returns>
    public Aspose.Rendering.GarmenixJumpType ReadJumpType()
    {
        return this.jumpType;
    }

    /// <summary>
    /// Get number of local pdf destination.
    /// </summary>
    /// <returns>Local destination number.</returns>
    public int ReadPageNumber()
    {
        return this.pageNumber;
    }
}
#endregion
