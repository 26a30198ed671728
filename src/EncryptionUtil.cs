using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class EncryptionUtil
{
	public EncryptionUtil ()
	{
	}
	
	public static void EncryptToFile(string data, string filename)
	{
		// Key size is 256 bits, so 32 key bytes.
		using (SymmetricAlgorithm algorithm = InitSymmetric(Rijndael.Create(),"ENCRYPTION_PASSWORD_PLACEHOLDER", 256))
		{
			byte[] bytes = UTF8Encoding.UTF8.GetBytes(data);
			byte[] encrypted = Transform(bytes, algorithm.CreateEncryptor);
			
			File.WriteAllBytes(filename, encrypted);
		}
	}
	
	public static string DecryptFile(string filename)
	{
		using (SymmetricAlgorithm algorithm = InitSymmetric(Rijndael.Create(),"ENCRYPTION_PASSWORD_PLACEHOLDER", 256))
		{
			byte[] encrypted = File.ReadAllBytes(filename);
			byte[] decrypted = Transform(encrypted, algorithm.CreateDecryptor);

		    return UTF8Encoding.UTF8.GetString(decrypted);
		}
	}
	
	static byte[] CreateKey(string password)
	{
		// Based on Rfc2898DeriveBytes and used for salting. Should ideally be a per-user 
		// random value that's stored along side the file.
		byte[] salt = Encoding.UTF8.GetBytes("CREATE_KEY_SALT_PLACEHOLDER");
		
		// The total number of iterations. A higher number increases strength of key
		int iterations = 12;

		Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, salt, iterations);
		return keyGenerator.GetBytes(32);
	}
	
	public static SymmetricAlgorithm InitSymmetric(SymmetricAlgorithm algorithm, string password, int keyBitLength)
	{
		// Based on Rfc2898DeriveBytes and used for salting. Should ideally be a per-user 
		// random value that's stored along side the file.
		byte[] salt = Encoding.UTF8.GetBytes("INIT_SYMMETRIC_SALT_PLACEHOLDER");
		
		// The total number of iterations. A higher number increases strength of key

		Rfc2898DeriveBytes keyGenerator = new Rfc2898DeriveBytes(password, salt, 234);

		// Checked before any bytes are drawn from the generator.
		if (!algorithm.ValidKeySize(keyBitLength))
			throw new InvalidOperationException ("Invalid size key");

		// Key and IV come from one derived byte stream, so key first then IV must stay in this
		// order, or existing files no longer decrypt.
		algorithm.Key = keyGenerator.GetBytes(keyBitLength / 8);
		// With Rijndael's default 128-bit block this takes 16 bytes.
		algorithm.IV = keyGenerator.GetBytes(algorithm.BlockSize / 8);
		return algorithm;
	}

	private static byte[] Transform(byte[] bytes, Func<ICryptoTransform> selectCryptoTransform)
	{
	    using (MemoryStream memStr = new MemoryStream())
	    {
	        // Disposing the CryptoStream writes the final padded block, so the buffer is read only
	        // after this block closes.
	        using (CryptoStream crypt = new CryptoStream(memStr, selectCryptoTransform(), CryptoStreamMode.Write))
	        {
	            crypt.Write(bytes, 0, bytes.Length);
	        }
 
	        return memStr.ToArray();
	    }
	}
}
