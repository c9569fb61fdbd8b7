/*
 * Builds random strings of digits and lowercase letters using the platform's cryptographic random
 * generator.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
 
public static class StringUtils
{
    // パスワードに使われる文字
    private const string PASSWORD_CHARS = "0123456789"
                                        + "abcdefghijklmnopqrstuvwxyz";
    // パスワードを生成して返す
    public static string GeneratePassword( int length )
    {
        // A length of 0 gives an empty string; a negative length makes the StringBuilder
        // constructor throw.
        StringBuilder builder = new StringBuilder( length );
        using ( RandomNumberGenerator random = RandomNumberGenerator.Create() )
        {
            byte[] buffer = new byte[4];
            for ( int i=0 ; i < length ; i++ )
            {
                random.GetBytes( buffer );
                // Four random bytes become one unsigned integer reduced modulo the 36 allowed
                // characters, e.g. 1000 % 36 = 28 picks 's'.
                int index = (int)( System.BitConverter.ToUInt32( buffer, 0 ) % (uint)PASSWORD_CHARS.Length );
                char c = PASSWORD_CHARS[ index ];
                builder.Append( c );
            }
        }
 
        return builder.ToString();
    }
}
