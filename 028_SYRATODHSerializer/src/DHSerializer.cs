using System;
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace SYRATO.DHSerializer_
{
    /// <summary>
    /// Diffie-Hellman exchange over the 2048-bit MODP group of RFC 3526 (generator 2). Each side
    /// makes a key pair per call; the shared secret, hashed with SHA-256, is the AES key of the
    /// payload. The service answers "serverPublicKey;iv;cipherText", each part in Base64.
    /// </summary>
    public static class DHSerializer
    {
        private static readonly BigInteger Prime = BigInteger.Parse(
            "00FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DD" +
            "EF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7ED" +
            "EE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3DC2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F" +
            "83655D23DCA3AD961C62F356208552BB9ED529077096966D670C354E4ABC9804F1746C08CA18217C32905E462E36CE3B" +
            "E39E772C180E86039B2783A2EC07A28FB5C55DF06F4C52C9DE2BCBF6955817183995497CEA956AE515D2261898FA0510" +
            "15728E5A8AACAA68FFFFFFFFFFFFFFFF", NumberStyles.HexNumber);

        private static readonly BigInteger Generator = 2;

        /// <summary>
        /// Client end: hands the client's public key to the service call and returns the plain text
        /// of the service's encrypted answer.
        /// </summary>
        public static string ExecuteServiceMethod(Func<string, string> serviceMethod)
        {
            var privateKey = CreatePrivateKey();
            var answer = serviceMethod(ToText(BigInteger.ModPow(Generator, privateKey, Prime))).Split(';');

            using (var aes = Aes.Create())
            {
                aes.Key = DeriveKey(FromText(answer[0]), privateKey);
                aes.IV = Convert.FromBase64String(answer[1]);
                var cipherText = Convert.FromBase64String(answer[2]);
                var plainBytes = aes.CreateDecryptor().TransformFinalBlock(cipherText, 0, cipherText.Length);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }

        /// <summary>
        /// Service end: encrypts the plain text for the client whose public key came with the call.
        /// </summary>
        public static string AnswerServiceMethod(string clientPublicKey, string plainText)
        {
            var privateKey = CreatePrivateKey();

            using (var aes = Aes.Create())
            {
                aes.Key = DeriveKey(FromText(clientPublicKey), privateKey);
                aes.GenerateIV();
                var plainBytes = Encoding.UTF8.GetBytes(plainText);
                var cipherText = aes.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                return ToText(BigInteger.ModPow(Generator, privateKey, Prime)) + ";" + Convert.ToBase64String(aes.IV) + ";" + Convert.ToBase64String(cipherText);
            }
        }

        private static BigInteger CreatePrivateKey()
        {
            // 256 random bits; the extra zero byte keeps the number positive.
            var bytes = new byte[33];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            bytes[32] = 0;
            return new BigInteger(bytes);
        }

        private static byte[] DeriveKey(BigInteger otherPublicKey, BigInteger privateKey)
        {
            using (var sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(BigInteger.ModPow(otherPublicKey, privateKey, Prime).ToByteArray());
            }
        }

        private static string ToText(BigInteger value)
        {
            return Convert.ToBase64String(value.ToByteArray());
        }

        private static BigInteger FromText(string text)
        {
            return new BigInteger(Convert.FromBase64String(text));
        }
    }
}
