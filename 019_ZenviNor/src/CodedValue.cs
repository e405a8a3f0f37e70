/*
 * Gives each subclass a short code that alone decides equality and hashing, while the text form
 * always comes from the subclass's BuildName.
 */
using System;using System.Linq;using System.Collections;using System.Collections.Generic;using System.Diagnostics;using System.Threading;using System.ComponentModel;

/// <summary>
/// Equals casts to CodedValue, so instances of two different subclasses that hold the same code
/// still compare equal.
/// </summary>
internal abstract class CodedValue
{private short code;protected internal CodedValue(short value){code=value;}public short GetCode(){return code;}public override string ToString(){return BuildName();}public override bool Equals(object obj){return EqualsCore(obj as CodedValue);}public abstract string BuildName();public abstract void SetName(string name);protected virtual bool EqualsCore(CodedValue other){if(other==null){return false;}if((object)this==(object)other){return true;}return code==other.code;}public override int GetHashCode(){return code.GetHashCode();}
}
