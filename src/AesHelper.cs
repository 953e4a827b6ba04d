/*
 * Encrypts and decrypts strings with AES for storing secrets in the settings file. Encrypt turns
 * UTF-8 text into Base64 ciphertext, and Decrypt reverses it. Both derive the key and IV from the
 * same constant, so a value round-trips only while that constant is unchanged. Null or empty input
 * maps to an empty string in both directions.
 */
using System.Security.Cryptography;
using System.Text;
namespace RequestMiddleware.Cli;

public static class AesHelper
{
    public const string Key = "AES_KEY_PLACEHOLDER_0000000000000000";
    public static string Encrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        var array = Encoding.UTF8.GetBytes(text);
        using (Aes aes = Aes.Create())
        {
            // The key is the UTF-8 bytes of the first 32 characters of Key, and the IV is the
            // bytes of the first 16. Key therefore needs at least 32 characters, or GetBytes
            // throws.
            aes.Key = Encoding.UTF8.GetBytes(Key, 0, 32);
            aes.IV = Encoding.UTF8.GetBytes(Key, 0, 16);
            using (ICryptoTransform transform = aes.CreateEncryptor())
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                    {
                        // The CryptoStream is closed before ms.ToArray so that the final padded
                        // block is flushed into ms.
                        cs.Write(array, 0, array.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
    public static string Decrypt(string encryptedText)
    {
        if (string.IsNullOrEmpty(encryptedText))
        {
            return string.Empty;
        }
        // Throws FormatException for text that is not valid Base64.
        var array = Convert.FromBase64String(encryptedText);
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(Key, 0, 32);
            aes.IV = Encoding.UTF8.GetBytes(Key, 0, 16);
            using (ICryptoTransform transform = aes.CreateDecryptor())
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                    {
                        cs.Write(array, 0, array.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
