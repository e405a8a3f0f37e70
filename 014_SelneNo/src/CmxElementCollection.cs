using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;

/// <summary>
/// Represents CMX procedure.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CmxElementCollection : CmxProcedure, IRecordWriter
{
    #region Fields

    [Serialized]
    private IList<ICmxDocElement> elements;

    #endregion

    #region Constructors

    [DefaultConstructor]
    private protected CmxElementCollection()
    {
    }

    public CmxElementCollection(IList<ICmxDocElement> elements)
    {
        this.elements = elements;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a list of the elements.
    /// </summary>
    /// <value>List of the elements.</value>
    public override IList<ICmxDocElement> Elements
    {
        get { return this.elements; }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Intentionally writes nothing for this record.
    /// </summary>
    public void WriteRecord(string name, long position, System.Type type)
    {
    }

    protected bool IsEqualTo(CmxElementCollection other)
    {
        // The elements are compared item by item, and the hash is likewise built from each item,
        // so equal lists hash the same.
        return base.Equals(other) && ArrayHelper2.ArrayEquals(this.elements, other.elements);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // The exact type must match for equality.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsEqualTo((CmxElementCollection)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return (base.GetHashCode() * 397) ^ ArrayHelper.GetArrayHashCode(this.elements);
        }
    }
    #endregion
}
