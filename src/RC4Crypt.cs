/*
 * Implements the RC4 stream cipher with an uppercase hex wrapper for strings. The string Encrypt
 * UTF-8 encodes the text, runs it through the byte Encrypt and hex-encodes the result; the string
 * Decrypt hex-decodes, runs the same byte routine and UTF-8 decodes. XOR with an identical
 * keystream undoes itself, so one routine serves both directions and the byte Decrypt just
 * forwards to it.
 */
using System.Text;

public class RC4Crypt
{
	/// <summary>
	/// Key schedule: starts from the identity permutation 0..kLen-1 and swaps each slot with one
	/// picked by the running sum j plus a password byte. An empty password makes i % pass.Length
	/// divide by zero.
	/// </summary>
	private static byte[] GetKey( byte[] pass, int kLen )
	{
		byte[] mBox = new byte[kLen];

		for ( long i = 0; i < kLen; i++ )
		{
			mBox[i] = ( byte )i;
		}

		long j = 0;

		for ( long i = 0; i < kLen; i++ )
		{
			j = ( j  + mBox[i] + pass[i % pass.Length] ) % kLen;
			byte temp = mBox[i];
			mBox[i] = mBox[j];
			mBox[j] = temp;
		}

		return mBox;
	}

	public static byte[] HexToByte( string szHex )
	{
		int nLen = szHex.Length;

		if ( nLen <= 0 )
		{
			return null;
		}

		if ( nLen % 2 != 0 )
		{
			return null;
		}

		int nCLen = nLen/2;

		uint x,y;
		byte[] grBuf = new byte[nCLen];

		for ( int i = 0; i < nCLen; i++ )
		{
			// Only digits and uppercase A–F pass. 'B' gives 66 − 55 = 11 and '7' gives 7, so "B7"
			// becomes 183; lowercase 'b' gives 43 and the method returns null.
			x = ( uint )( szHex[i*2] - ( szHex[i*2] >= 'A' ? 'A' - 10 : '0' ) );

			if ( x >= 16 )
			{
				return null;
			}
			y = ( uint )( szHex[i*2+1] - ( szHex[i*2+1] >= 'A' ? 'A' - 10 : '0' ) );

			if( y >= 16 )
			{
				return null;
			}
			
			grBuf[i] = ( byte )( x * 16 + y );
		}

		return grBuf;
	}

	public static string ByteToHex( byte[] vByte )
	{
		if ( vByte == null || vByte.Length < 1 )
		{
			return null;
		}

		StringBuilder sb = new StringBuilder( vByte.Length * 2 );

		for ( int i = 0; i < vByte.Length; i++ )
		{
			if ( vByte[i] < 0 )
			{
				return null;
			}

			uint nTemp = ( uint )( vByte[i] / 16 );
			// Each byte becomes two uppercase digits, high nibble first: 183 gives 11 → 'B' and 7
			// → '7'.
			sb.Append( ( char )( nTemp + ( nTemp >= 10 ? 'A' - 10 : '0' ) ) );
			nTemp = ( uint )( vByte[i] % 16 );
			sb.Append( ( char )( nTemp + ( nTemp >= 10 ? 'A' - 10 : '0' ) ) );
		}

		return sb.ToString();
	}

	#region 解码
	public static string Decrypt( string data, string pass )
	{
		byte[] sourceBytes = HexToByte( data );
		byte[] passBytes = Encoding.UTF8.GetBytes( pass );
		byte[] destBytes = Encrypt( sourceBytes, passBytes );
		return Encoding.UTF8.GetString( destBytes );
	}
	#endregion --解码

	#region 加密
	public static string Encrypt( string data, string pass )
	{
		byte[] sourceBytes = Encoding.UTF8.GetBytes( data );
		byte[] passBytes = Encoding.UTF8.GetBytes( pass );
		byte[] destBytes = Encrypt( sourceBytes, passBytes );
		return ByteToHex( destBytes );
	}
	#endregion -- 加密

	#region 加解密公共流程
	public static byte[] Encrypt( byte[] data, byte[] pass )
	{
		if ( data == null || pass == null )
		{
			return null;
		}

		byte[] result = new byte[data.Length];

		long i = 0;
		long j = 0;

		// A fresh box per call restarts the keystream for every message, so the same data and
		// password always give the same output.
		byte[] mBox = GetKey( pass, 256 );

		for ( long offset = 0; offset < data.Length; offset++ )
		{
			i = ( i + 1 ) % mBox.Length;
			j = ( j + mBox[i] ) % mBox.Length;
			byte temp = mBox[i];
			mBox[i] = mBox[j];
			mBox[j] = temp;
			byte a = data[offset];
			byte b = mBox[( mBox[i] + mBox[j] ) % mBox.Length];
			result[offset] = ( byte )( a ^ b );
		}

		return result;
	}

	public static byte[] Decrypt( byte[] data, byte[] pass )
	{
		return Encrypt( data, pass );
	}
	#endregion -- 加解密公共流程
}
