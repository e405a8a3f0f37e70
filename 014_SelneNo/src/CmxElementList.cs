using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SelneNo.FileFormats.Cmx.ObjectModel;

/// <summary>
/// Procedure that holds a list of child document elements
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CmxElementList : CmxProcedure, IElementContainer
{
    #region Fields 

    /// <summary>
    /// Child document elements
    /// </summary>
    [JsonProperty]
    private IList<ICmxDocElement> elements;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CmxElementList"/> class.
    /// </summary>
    /// <param name="elements">The child elements.</param>
    public CmxElementList(IList<ICmxDocElement> elements)
    {
        // The list reference is kept as given, so later changes the caller makes to it show
        // through Elements.
        this.elements = elements;
    }

    #endregion

    #region ICmxDocElement Members
    /// <summary>
    /// Gets the child elements.
    /// </summary>
    /// <value>The elements.</value>
    public override IList<ICmxDocElement> Elements
    {
        get { return this.elements; }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Records a typed value. Does nothing for this element.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="id">The id.</param>
    /// <param name="elementType">The element type.</param>
    public void RecordTypedValue(string name, long id, Type elementType)
    {
    }
    #endregion

    #region IEquatable<CmxElement> Members

    /// <summary>
    /// Determines whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// True if the current object is equal to the other parameter; otherwise, false.
    /// </returns>
    protected bool ElementsEqual(CmxElementList other)
    {
        // Both the base state and the two child lists must match; the lists are compared with
        // ArrayUtils2.ArrayEquals.
        return base.Equals(other) &&
            ArrayUtils2.ArrayEquals<ICmxDocElement>(this.elements, other.elements);
    }

    #endregion

    #region Overrides of Object

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// True if the specified object is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Only the exact same runtime type can be equal, which also makes the cast below succeed.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.ElementsEqual((CmxElementList)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override int GetHashCode()
    {
        // The multiply and XOR may overflow; unchecked lets them wrap instead of throwing.
        unchecked
        {
            int result = base.GetHashCode() * 397;
            // A null child list adds 0 to the hash.
            result = result ^ ArrayHelper.GetArrayHashCode(this.elements);
            return result;
        }
    }

    #endregion
}
