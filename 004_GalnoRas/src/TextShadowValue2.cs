using System;using System.Diagnostics;using System.IO;

	/// <summary>
	/// Represents a CSS text-shadow value that is either one of four keywords or a list of shadow
	/// effects, with a state byte selecting which. The keyword forms are shared static instances,
	/// and lists start from FromShadow with one shadow. Revision renders the value as CSS text. The
	/// two serialization overloads pass that text with the property name to CssWriter. Equality
	/// compares state first, then the shadows in order.
	/// </summary>
	internal sealed class TextShadowValue2:IEquatable<TextShadowValue2>,IVersionedItem,ITextSerializer,IEquatable<IVersionedItem>
	{public const string Name="text-shadow";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte state;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PointList<ShadowEffect2> shadows;
		private TextShadowValue2(byte type){this.state=type;}
		private TextShadowValue2(ShadowEffect2 value)
		{
			this.state=(byte)1;shadows=new PointList<ShadowEffect2>(value);
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly TextShadowValue2 None=new TextShadowValue2((byte)0);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly TextShadowValue2 Inherit=new TextShadowValue2((byte)2);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly TextShadowValue2 Initial=new TextShadowValue2((byte)3);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly TextShadowValue2 Unset=new TextShadowValue2((byte)4);
		public string Version(){return Name;}public bool IsDeprecated(){return true;}
		public ValueKind Origin(){return ValueKind.TextShadow;}
		/// <summary>
		/// True only for the none keyword.
		/// </summary>
		public bool HashKey(){return this.state==(byte)0;}
		/// <summary>
		/// True for inherit, initial and unset, states 2 to 4.
		/// </summary>
		public bool IsStable(){return this.state>=(byte)2&&this.state<=(byte)4;}
		/// <summary>
		/// Throws for any keyword instance.
		/// </summary>
		public PointList<ShadowEffect2> GetShadows(){if(this.state==(byte)1)return this.shadows;
			throw new System.InvalidOperationException(
"Cannot return shadow list, as this instance is in another state (default or global)");}
		
		public string Revision(){
			switch(this.state){case(byte)0:return"none";
				case(byte)2:return"inherit";case(byte)3:return"initial";case(byte)4:return"unset";
				// The zzj() value comes first, then each element from index 1 after ", ", so
				// shadows A and B give "A, B".
				case(byte)1:var text=StringBuilderPool2.Rent();
				text.Append(shadows.zzj().ToString());
				for(var i=1;i<shadows.Count;++i){text.Append(", ");var next=shadows[i];text.Append(next.ToString());}
				return StringBuilderPool2.Return(text);default:throw new System.InvalidOperationException(
string.Format("Unexpected value '{0}' has occurred",this.state));}
		}
		public string __n8d0bb5cffad157a9be152011(FormatOptions options){var n=Name;return CssWriter.vqd(n,Revision(),options);}
		public void __n8d0bb5cffad157a9be152011(FormatOptions options,TextWriter writer){var n=Name;CssWriter.vqd(n,Revision(),options,writer);}
		/// <summary>
		/// Two lists are equal only with the same count and equal shadows at each index, so [A, B]
		/// and [B, A] differ.
		/// </summary>
		private static bool AreEqual(TextShadowValue2 left,TextShadowValue2 right){
			if(object.ReferenceEquals(left,right))return true;
			if(object.ReferenceEquals(right,null)||object.ReferenceEquals(left,null))return false;
			if(left.state!=right.state)return false;
			if(left.state==0||left.state==2||left.state==3||left.state==4)return true;
			if(left.state==1){
				if(left.shadows.Count!=right.shadows.Count)return false;
				for(var i=0;i<left.shadows.Count;++i)
				{var v1=left.shadows[i];var v2=right.shadows[i];if(v1!=v2)return false;}
				return true;}
			throw new System.InvalidOperationException(
string.Format("Unexpected value '{0}' has occurred",left.state));}
		public bool Equals(TextShadowValue2 other){return AreEqual(this,other);}
		bool IEquatable<IVersionedItem>.Equals(IVersionedItem other){return Equals(other);}
		/// <summary>
		/// Anything that is not a TextShadowValue2 becomes null through as and compares unequal.
		/// </summary>
		public override bool Equals(object obj){TextShadowValue2 b;return obj==null?false:AreEqual(this,b=obj as TextShadowValue2);}
		public static bool operator==(TextShadowValue2 left,TextShadowValue2 right){return AreEqual(left,right);}
		public static bool operator!=(TextShadowValue2 left,TextShadowValue2 right){return!AreEqual(left,right);}
		public static TextShadowValue2 FromShadow(ShadowEffect2 shadow){return new TextShadowValue2(shadow);}}
