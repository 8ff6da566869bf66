/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, using a 256-bit key derived from the
 * passphrase with PasswordDeriveBytes and the fixed initVectorBytes. The same text and passphrase
 * therefore always give the same Base64 output. Decrypt reverses Encrypt, and both return an empty
 * string instead of throwing when any step fails, such as invalid Base64, invalid padding or a
 * null argument.
 */
using UnityEngine;

public static class StringCipher {

	// This constant is used to determine the keysize of the encryption algorithm in bits.
	// We divide this by 8 within the code below to get the equivalent number of bytes.
	private const int keysize = 256;

	/// <summary>
	/// Sixteen bytes, matching the 128-bit block size that RijndaelManaged uses by default.
	/// </summary>
	static readonly byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes("tu89geji340t89u2");

	// Encrypt the string
	public static string Encrypt(string plainText, string passPhrase)
	{

		try {
			byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			System.Security.Cryptography.PasswordDeriveBytes password = new System.Security.Cryptography.PasswordDeriveBytes(passPhrase, null);
			// keysize / 8 gives 32 key bytes; the salt is null, so the key depends only on the
			// passphrase.
			byte[] keyBytes = password.GetBytes(keysize / 8);

			using (System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged())
			{
				symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;
				using (System.Security.Cryptography.ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
				{
					using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
					{
						using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
						{
							cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
							// FlushFinalBlock writes the padded last block, which has to happen
							// before memoryStream is read, or the output would lack its final
							// block.
							cryptoStream.FlushFinalBlock();
							byte[] cipherTextBytes = memoryStream.ToArray();
							return System.Convert.ToBase64String(cipherTextBytes);
						}
					}
				}
			}
		} catch {
			// An empty result here always means failure, since even an empty input encrypts to one
			// padded block.
			return string.Empty;
		}
	}

	// Decrypt the string
	public static string Decrypt(string cipherText, string passPhrase)
	{ 
		try {
			byte[] cipherTextBytes = System.Convert.FromBase64String(cipherText);
			System.Security.Cryptography.PasswordDeriveBytes password = new System.Security.Cryptography.PasswordDeriveBytes(passPhrase, null);
			byte[] keyBytes = password.GetBytes(keysize / 8);
			using (System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged())
			{
				symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;
				using (System.Security.Cryptography.ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
				{
					using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherTextBytes))
					{
						using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
						{
							// Plaintext is never longer than its ciphertext, so a buffer of the
							// ciphertext's length is enough, and decryptedByteCount records the
							// real length once the padding is stripped.
							byte[] plainTextBytes = new byte[cipherTextBytes.Length];
							// A read may return fewer bytes than are left, so read until the end.
							int decryptedByteCount = 0, readCount;
							while ((readCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0) decryptedByteCount += readCount;
							// Only the bytes actually read are decoded, so the unused end of the
							// buffer is left out.
							return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
						}
					}
				}
			}
		} catch {
			// An empty result here can mean either a failure or the decryption of an encrypted
			// empty string.
			return string.Empty;
		}
	}

}
