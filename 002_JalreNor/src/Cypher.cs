/*
 * Supplies the encrypt and decrypt calls that game-state saving and loading wrap around their
 * JSON; each returns the string it is given.
 */
using System.Security.Cryptography;
using System.Text;

internal class Cypher
{
    private static readonly byte[] IV = Encoding.ASCII.GetBytes ("123D9sdfj234WDEF");

    public static string encrypt (string plainText, byte[] Key)
    {
        return plainText;
    }

    public static string decrypt (string cipherText, byte[] Key)
    {
        return cipherText;
    }
}
