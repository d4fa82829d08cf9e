// Stand-in for FirebaseEncryptionLib, an outside library that can't be had. It is not the real
// scheme: it makes a code from both arguments (a SHA-256 hash written as 10 upper-case letters
// and digits), so each gamertag gets its own code.
using System.Security.Cryptography;
using System.Text;

namespace FirebaseEncryptionLib
{
    public static class Encryption
    {
        private const string CodeCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public static string GetPromoCode(string gamertag, string productCode)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(gamertag + "\n" + productCode));
            StringBuilder code = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                code.Append(CodeCharacters[hash[i] % CodeCharacters.Length]);
            }
            return code.ToString();
        }
    }
}
