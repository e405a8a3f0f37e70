/*
 * Describes a clickable rectangle that either points at a URL target or jumps within the document,
 * with the kind fixed by whichever public constructor builds it. The URL constructor makes a Web
 * link with NoJump and page -1, and the other two make local Jump links. Json.NET stores only the
 * opt-in fields. Equality and hashing both cover all six fields, so two separately built links
 * with identical values compare and hash as equal.
 */
using System.ComponentModel;
using System.Drawing;
using Newtonsoft.Json;

[TypeConverter(typeof(ExpandableObjectConverter))]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class Hyperlink2
{
    [JsonProperty]
    private RectangleF activeRectangle = RectangleF.Empty;

    [JsonProperty]
    private bool isLocal;

    [JsonProperty]
    private string target;

    [JsonProperty]
    private HyperlinkType hyperlinkType;

    [JsonProperty]
    private ObjectValue jumpType;

    [JsonProperty]
    private int page;

    /// <summary>
    /// Json.NET creates an empty instance here and then fills the JsonProperty fields directly, so
    /// none of the public constructors' logic runs during deserialization.
    /// </summary>
    [JsonConstructor]
    private Hyperlink2()
    {
    }

    public Hyperlink2(RectangleF activeRectangle, string url)
    {
        this.activeRectangle = activeRectangle;

        // When PathUtils reports a leading separator, the link is marked local and stored without
        // its first character. Any other URL is kept whole as a non-local target.
        if (PathUtils.StartsWithSeparator(url))
        {
            this.isLocal = true;
            this.target = url.Substring(1);
        }
        else
        {
            this.isLocal = false;
            this.target = url;
        }

        this.hyperlinkType = HyperlinkType.Web;
        this.jumpType = ObjectValue.NoJump;
        this.page = -1;
    }

    /// <summary>
    /// A jump built from an ObjectValue leaves target null and page at -1. Only the page-number
    /// constructor below stores a real page, and it pairs that page with PageNum.
    /// </summary>
    public Hyperlink2(RectangleF activeRectangle, ObjectValue jumpType)
    {
        this.hyperlinkType = HyperlinkType.Jump;
        this.jumpType = jumpType;
        this.activeRectangle = activeRectangle;
        this.isLocal = true;
        this.page = -1;
    }

    public Hyperlink2(RectangleF activeRectangle, int pageNumber)
    {
        this.hyperlinkType = HyperlinkType.Jump;
        this.jumpType = ObjectValue.PageNum;
        this.activeRectangle = activeRectangle;
        this.isLocal = true;
        this.page = pageNumber;
    }

    protected bool MatchesHyperlink(Hyperlink2 other)
    {
        return this.activeRectangle.Equals(other.activeRectangle) &&
               this.isLocal.Equals(other.isLocal) &&
               string.Equals(this.target, other.target) &&
               this.hyperlinkType == other.hyperlinkType &&
               this.jumpType == other.jumpType &&
               this.page == other.page;
    }

    public static bool AreEqual(Hyperlink2 left, Hyperlink2 right)
    {
        // The same reference, including two nulls, returns true at once. A single null returns
        // false before any field is read.
        if (left == right)
            return true;

        if (left == null && right == null)
            return true;

        if (left == null || right == null)
            return false;

        return left.MatchesHyperlink(right);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (this == obj)
            return true;

        if (obj.GetType() != this.GetType())
            return false;

        return this.MatchesHyperlink((Hyperlink2)obj);
    }

    public override int GetHashCode()
    {
        // Folds in the same six fields that MatchesHyperlink compares by multiplying by 397 and
        // XORing in each next field, so equal links hash alike. A null target contributes 0.
        int hashCode = this.activeRectangle.GetHashCode();
        hashCode = (hashCode * 397) ^ this.isLocal.GetHashCode();
        hashCode = (hashCode * 397) ^ ((this.target != null) ? this.target.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (int)this.hyperlinkType;
        hashCode = (hashCode * 397) ^ (int)this.jumpType;
        hashCode = (hashCode * 397) ^ this.page;
        return hashCode;
    }

    public RectangleF GetActiveRectangle() => this.activeRectangle;

    public bool GetIsLocal() => this.isLocal;

    public string GetTarget() => this.target;

    public HyperlinkType GetHyperlinkType() => this.hyperlinkType;

    public ObjectValue GetJumpType() => this.jumpType;

    public int GetPage() => this.page;
}
