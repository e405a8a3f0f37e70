/*
 * Wraps a graphics path as a region action of type XorPath, with equality and hashing based on the
 * path alone. Serialization is opt-in, so only the path field goes into JSON, under the name adjv.
 */
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class XorPathAction : PdfAction
{
    #region Constructors

    public XorPathAction(SelneNo.GraphicsPath path) : base()
    {
        this.path = path;
    }
    #endregion
    #region Public Properties

    public override object ActionData
    {
        get
        {
            return this.path;
        }
    }

    public override RegionOperation ActionType
    {
        get
        {
            return RegionOperation.XorPath;
        }
    }
    #endregion
    #region Public Methods

    public override bool Equals(object obj)
    {
        XorPathAction other;
        if (ReferenceEquals(this, obj) || ((other = obj as XorPathAction) != null && this.IsEqualTo(other)))
        {
            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        if (this.path != null)
        {
            return this.path.GetHashCode();
        }

        return 0;
    }
    #endregion

    #region Methods

    /// <summary>
    /// The static object.Equals treats two null paths as equal, which matches the zero hash code
    /// given for a null path.
    /// </summary>
    private bool IsEqualTo(XorPathAction other)
    {
        return Equals(this.path, other.path);
    }

    #endregion

    #region Fields

    [JsonProperty("adjv")]
    private SelneNo.GraphicsPath path;

    #endregion
}
