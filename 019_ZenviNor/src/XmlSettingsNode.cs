using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// A settings node that holds six optional string values taken from XML attributes, and can
/// register itself with containers and visitors under each interface it implements.
/// </summary>
internal sealed class XmlSettingsNode : DimensionEntity, INamedValue, IStringAccessor, ILineVisitor, INamedValue2, IIdentifiable, INameHolder2 {
    /// <summary>
    /// The setter names don't match the field names: SetName writes primaryName, SetName6 writes
    /// name, and SetName5 writes alternateName.
    /// </summary>
    private string primaryName;
    private string secondaryValue;
    private string text;
    private string name;
    private string alternateName;
    private string identifier;
    /// <summary>
    /// Each attribute is copied only when present, so a missing one leaves its field null. A null
    /// element throws NullReferenceException when Attributes is read.
    /// </summary>
    public XmlSettingsNode(System.Xml.XmlElement a) {
        if (a.Attributes[ResourceStrings2.GetString(-923302736)] != null) {
            SetName(a.Attributes[ResourceStrings2.GetString(-923302736)].Value);
        }
        if (a.Attributes[ResourceStrings2.GetString(-923391467)] != null) {
            SetSecondaryValue(a.Attributes[ResourceStrings2.GetString(-923391467)].Value);
        }
        if (a.Attributes[ResourceStrings2.GetString(-923301044)] != null) {
            SetText(a.Attributes[ResourceStrings2.GetString(-923301044)].Value);
        }
        if (a.Attributes[ResourceStrings2.GetString(-923301025)] != null) {
            SetName6(a.Attributes[ResourceStrings2.GetString(-923301025)].Value);
        }
        if (a.Attributes[ResourceStrings2.GetString(-923391437)] != null) {
            SetName5(a.Attributes[ResourceStrings2.GetString(-923391437)].Value);
        }
        // The return skips the fallback; the identifier is null only when its attribute is absent.
        if (a.Attributes[ResourceStrings2.GetString(-923391462)] != null) {
            SetIdentifier(a.Attributes[ResourceStrings2.GetString(-923391462)].Value);
            return;
        }
        SetIdentifier(null);
    }
    /// <summary>
    /// Only alternateName is set here, so IsIncomplete stays true until both name and text are
    /// assigned.
    /// </summary>
    internal XmlSettingsNode() {
        SetName5(ResourceStrings2.GetString(-923276928));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetPrimaryName() {
        return primaryName;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetName(string a) {
        primaryName = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetSecondaryValue() {
        return secondaryValue;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetSecondaryValue(string a) {
        secondaryValue = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetText() {
        return text;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetText(string a) {
        text = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetName() {
        return name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetName6(string a) {
        name = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetName5() {
        return alternateName;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetName5(string a) {
        alternateName = a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetIdentifier() {
        return identifier;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetIdentifier(string a) {
        identifier = a;
    }
    /// <summary>
    /// Returns true when alternateName, name or text is null or empty, checked in that order.
    /// primaryName, secondaryValue and identifier play no part.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsIncomplete() {
        if (string.IsNullOrEmpty(GetName5())) {
            return true;
        }
        if (string.IsNullOrEmpty(GetName())) {
            return true;
        }
        return string.IsNullOrEmpty(GetText());
    }
    /// <summary>
    /// Parses text with invariant culture and NumberStyles.Float. "1.5e2" gives 150, while "1,5",
    /// null or empty text gives NaN, because thousands separators aren't allowed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double TertiaryAsDouble() {
        double a;
        if (double.TryParse(GetText(), System.Globalization.NumberStyles.Float, (System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo, out a)) {
            return a;
        }
        return double.NaN;
    }
    /// <summary>
    /// Same parse as TertiaryAsDouble, but applied to the name field.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double QuaternaryAsDouble() {
        double a;
        if (double.TryParse(GetName(), System.Globalization.NumberStyles.Float, (System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo, out a)) {
            return a;
        }
        return double.NaN;
    }
    /// <summary>
    /// A null container is ignored. The container must also implement IEntityVisitor3, or the casts
    /// throw InvalidCastException. The node is added under four interfaces and visited under three
    /// more.
    /// </summary>
    public void AttachTo(IElementContainer a) {
        if (a == null) {
            return;
        }
        a.Add((DimensionEntity)this);
        a.Add((INamedValue2)this);
        ((IEntityVisitor3)a).Visit38((ILineVisitor)this);
        a.Add((IStringAccessor)this);
        a.Add((INamedValue)this);
        ((IEntityVisitor3)a).Visit4((INameHolder2)this);
        ((IEntityVisitor3)a).Visit20((IIdentifiable)this);
    }
    /// <summary>
    /// Visiting stops at the first of the first four Visit calls that returns false. The last three
    /// calls run regardless, and their results are ignored.
    /// </summary>
    public void AttachTo(IVisitor3 a) {
        if (a == null) {
            return;
        }
        if (!a.Visit((DimensionEntity)this)) {
            return;
        }
        // The || short-circuits, so later visits in this group are skipped once one returns false.
        if (!a.Visit((IStringAccessor)this) || !a.Visit((INamedValue)this) || !((IVisitor2)a).Visit((INameHolder2)this)) {
            return;
        }
        a.Visit((INamedValue2)this);
        ((IVisitor2)a).Visit((ILineVisitor)this);
        ((IVisitor2)a).Visit((IIdentifiable)this);
    }
}
