/*
 * Pairs a user with a token. The constructors that take no token make one from the cryptographic
 * random number generator.
 */
using System.Security.Cryptography;

namespace ZalriRixInterface.Koppelingen.Types.Tokens
{
    public class UserToken
    {
        public string User { get; set; } = "";
        public string Token { get; set; } = "";
        public UserToken()
        {
            Token = CreateToken();
        }
        public UserToken(string user)
        {
            User = user;
            Token = CreateToken();
        }
        public UserToken(string user, string token)
        {
            User = user;
            Token = token;
        }
        public static string CreateToken(int length = 32)
        {
            var bytes = new byte[length];
            RandomNumberGenerator.Fill(bytes);
            // Each byte becomes two uppercase hex digits once the dashes are removed, so the
            // default 32 bytes give a 64-character token.
            return BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
