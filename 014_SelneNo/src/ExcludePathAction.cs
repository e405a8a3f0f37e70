using System;
using SelneNo;

using Newtonsoft.Json;

/// <summary>
/// Action to exclude path from visible space.
/// </summary>
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ExcludePathAction : PdfAction
{
    #region Fields

    /// <summary>
    /// The area.
    /// </summary>
    [JsonProperty] private GraphicsPath area;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcludePathAction"/> class.
    /// </summary>
    /// <param name="area">
    /// The area.
    /// </param>
    public ExcludePathAction(GraphicsPath area)
    {
        // area is not checked; null is kept and handled by Equals and GetHashCode.
        this.area = area;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the action data.
    /// </summary>
    public override object ActionData
    {
        get
        {
            // Returns the stored path itself, so changes through it change this action.
            return this.area;
        }
    }

    /// <summary>
    /// Gets the action type.
    /// </summary>
    public override RegionOperation ActionType
    {
        get
        {
            return RegionOperation.ExcludePath;
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Determines whether the specified object is equal to this action.
    /// </summary>
    /// <param name="obj">
    /// The object to compare.
    /// </param>
    /// <returns>
    /// <c>true</c> if the objects are equal; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // The same instance is always equal.
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // A different action type is never equal, even with the same path.
        ExcludePathAction p = obj as ExcludePathAction;

        // If parameter cannot be cast to ExcludePathAction return false.
        if (p == null)
        {
            return false;
        }

        // Return true if the fields match:            
        return this.Is(p);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for
    ///     use in hashing algorithms and data structures like a hash table.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override int GetHashCode()
    {
        // A null area hashes to 0, matching Equals, which treats two null areas as equal.
        if (this.area == null)
        {
            return 0;
        }

        // Must stay consistent with Is; both rely only on the GraphicsPath.
        return this.area.GetHashCode();
    }
    #endregion

    /// <summary>
    /// Equality is whatever GraphicsPath.Equals decides; with OptIn serialization, area is the only
    /// state.
    /// </summary>
    private bool Is(ExcludePathAction other)
    {
        return
               object.Equals(this.area, other.area);
    }
}
