using System;

#if !(JDK || ANDROID || IOS)
internal sealed class ValuePacker : PackerBase
{
	internal ValuePacker()
	{
		bqil(0x027E);
		bqij(10);
	}

		internal bool PackValues( ushort row , ushort column , ushort xfIndex, int val )
		{
			byte[] bs = new byte[10];
			bqig = bs;

			bqig[0] = BitConverter.GetBytes(row)[0];
			bqig[1] = BitConverter.GetBytes(row)[1];
			bqig[2] = BitConverter.GetBytes(column)[0];
			bqig[3] = BitConverter.GetBytes(column)[1];
			bqig[4] = BitConverter.GetBytes( xfIndex )[0];
			bqig[5] = BitConverter.GetBytes( xfIndex )[1];

			return EncodeRk( val );
		}

		internal bool PackDoubles( ushort row , ushort column , ushort xfIndex, double val )
		{
			byte[] bs = new byte[10];
			bqig = bs;

			bqig[0] = BitConverter.GetBytes(row)[0];
			bqig[1] = BitConverter.GetBytes(row)[1];
			bqig[2] = BitConverter.GetBytes(column)[0];
			bqig[3] = BitConverter.GetBytes(column)[1];
			bqig[4] = BitConverter.GetBytes( xfIndex )[0];
			bqig[5] = BitConverter.GetBytes( xfIndex )[1];

			return EncodeRk( val );
		}


		private bool EncodeRk( double val )
		{
			bool r;
			try
			{
				byte[] a = BitConverter.GetBytes( val );

				if ( ( a[4]&0x03)==0x00 && a[0]==0 && a[1]==0 && a[2]==0 && a[3]==0 )
				{
					// the upper 30 bits hold the value exactly
					bqig[6] = a[4];
					bqig[7] = a[5];
					bqig[8] = a[6];
					bqig[9] = a[7];
					return true;
				}

				if ( Math.Abs( ( val - (int)val ) ) < double.Epsilon  && Math.Abs( (int)val ) < 536870911 )
				{
					// integer value
					int temp = (int)val * 4;
					bqig[6] = (byte)( BitConverter.GetBytes( temp )[0] + 2 );
					bqig[7] = BitConverter.GetBytes( temp )[1];
					bqig[8] = BitConverter.GetBytes( temp )[2];
					bqig[9] = BitConverter.GetBytes( temp )[3];
					return true;
				}

				if ( val > 1.7976931348623156E+306 || val < -1.7976931348623156E+306 )
				{
					return false;
				}

				byte[] t = BitConverter.GetBytes( val * 100 );
				if ( ( t[4]&0x03)==0x00 && t[0]==0 && t[1]==0 && t[2]==0 && t[3]==0 )
				{
					// multiplied by 100
					bqig[6] = (byte)( t[4] + 1 );
					bqig[7] = t[5];
					bqig[8] = t[6];
					bqig[9] = t[7];
					return true;
				}

				double dd = val * 100;
				if ( Math.Abs(dd - (int)dd)<double.Epsilon )
				{
					if ( Math.Abs( (int)dd ) < 536870911 )
					{
						byte[] ts = BitConverter.GetBytes( (int)dd * 4 );
						bqig[6] = (byte)( ts[0] + 3 );
						bqig[7] = ts[1];
						bqig[8] = ts[2];
						bqig[9] = ts[3];
						return true;
					}
				}

				r = false;
			}
			catch ( Exception )
			{
				r = false;
			}

			return r;
		}
}
#endif
