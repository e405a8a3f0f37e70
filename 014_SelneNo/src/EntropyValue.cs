using System;using System.Runtime.CompilerServices;internal sealed class EntropyValue:ValueProvider2,IEquatable<EntropyValue>{private readonly double log2=Math.Log(2);private readonly int numerator;private readonly
 int denominator;private readonly int hashCode;public EntropyValue(int numerator,int denominator){this.numerator=numerator;this.denominator=denominator;hashCode=(this.denominator<<12)+this.numerator;}[SpecialName]public override
 ValueType CreateValue(){double p=(double)numerator/denominator;if(p>1)throw new SelneNo.CoreExceptions.DataMissmatchError(string.Format(StringDecoder.DecodeString(312993362),
numerator,denominator));return p>0?-p*(Math.Log(p)/log2):0;}public override int GetHashCode(){return hashCode;}public override bool Equals(object obj){return Equals(obj as 
EntropyValue);}public bool Equals(EntropyValue other){if(null==other)return false;return ReferenceEquals(this,other)||(GetType()==other.GetType()&&numerator==other.numerator&&denominator==other.denominator
);}}
