/*
 * Represents a CSS margin-right value that wraps a length. It offers shared zero, auto and three
 * preset instances, and every equality member goes through CssValue6 helpers. Version returns the
 * property name.
 */
using System;
internal sealed partial class MarginRightValue:CssValue6,System.IEquatable<MarginRightValue>{public const string Name="margin-right";[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public static readonly MarginRightValue Zero=new MarginRightValue((byte)0);[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public static readonly MarginRightValue Auto=new MarginRightValue(CssLength.Full);[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public static readonly MarginRightValue Small=new MarginRightValue((byte)1);[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public static readonly MarginRightValue Medium=new MarginRightValue((byte)2);[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
public static readonly MarginRightValue Large=new MarginRightValue((byte)3);[System.Runtime.CompilerServices.SpecialName]
public override string Version(){return Name;}public bool Equals(MarginRightValue other){return(CssValue6.AreEqual(this,other));}
/// <summary>
/// Comparison with an arbitrary object, including other types, is left to the base helper.
/// </summary>
public override bool Equals(object obj){return(CssValue6.AreEqualObjects(this,obj));}
/// <summary>
/// Scaling the base hash by a constant keeps equal base hashes equal. In an unchecked context the
/// product wraps on overflow instead of throwing.
/// </summary>
public override int GetHashCode(){return(666*base.GetHashCode());}
public static bool operator==(MarginRightValue left,MarginRightValue right){return(CssValue6.AreEqual(left,right));}
/// <summary>
/// Defined as the negation of the same helper, so == and != never both hold for one pair.
/// </summary>
public static bool operator!=(MarginRightValue left,MarginRightValue right){return(!(CssValue6.AreEqual(left,right)));}
/// <summary>
/// Converts the length through CssLength.CreateMargin first, while the overload below wraps a
/// CssLength as given.
/// </summary>
public static MarginRightValue Create(CssLength2 length){return(new MarginRightValue(CssLength.CreateMargin(length)));}
public static MarginRightValue Create(CssLength length){return(new MarginRightValue(length));}}
