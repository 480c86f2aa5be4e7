/*
 * Encrypts and decrypts UTF-8 text as Base64 using TripleDES in ECB mode, keyed by the MD5 hash of
 * a passphrase read from resources, and stores such text in files. The file methods wrap
 * TryEncrypt and TryDecrypt, so text written by TryWriteEncryptedFile reads back through
 * TryReadEncryptedFile. Each method catches exceptions in its body and reports failure through its
 * bool result.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

internal sealed class CryptoUtil
{
	private static string passphrase = StringResources.acq(-798624358);

	public static bool TryDecrypt(string strDataToTrans, out string strDecryptedData)
	{
		byte[] data = null;
		bool success = false;
		strDecryptedData = null;
		try
		{
			data = Convert.FromBase64String(strDataToTrans);
			// MD5 yields 16 bytes, which TripleDES accepts as a two-part key. ECB uses no IV, and
			// the default PKCS7 padding is stripped, so a wrong key or damaged text usually throws
			// and returns false with strDecryptedData null.
			byte[] key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(passphrase));
			TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
			tripleDes.Key = key;
			tripleDes.Mode = CipherMode.ECB;
			strDecryptedData = Encoding.UTF8.GetString(tripleDes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
			success = true;
		}
		catch (Exception)
		{
		}
		return success;
	}

	public static bool TryEncrypt(string DataToTrans, out string strEncryptedData)
	{
		byte[] data = default(byte[]);
		bool success = false;
		strEncryptedData = null;
		try
		{
			data = Encoding.UTF8.GetBytes(DataToTrans);
			byte[] key = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(passphrase));
			TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();
			tripleDes.Key = key;
			tripleDes.Mode = CipherMode.ECB;
			strEncryptedData = Convert.ToBase64String(tripleDes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
			success = true;
		}
		catch (Exception)
		{
		}
		return success;
	}

	public static bool TryWriteEncryptedFile(string sFilePath, string strDataToTrans)
	{
		bool success = false;
		Encoding encoding = Encoding.UTF8;
		FileStream stream = null;
		try
		{
			// FileMode.Create truncates an existing file before encryption is tried, so a failed
			// encryption leaves an empty file and returns false.
			stream = new FileStream(sFilePath, FileMode.Create);
			TextWriter writer = new StreamWriter(stream, encoding);
			string encrypted;
			if (CryptoUtil.TryEncrypt(strDataToTrans, out encrypted))
			{
				// WriteLine adds a line break after the Base64 text, and FromBase64String skips
				// whitespace, so reading back still works.
				writer.WriteLine(encrypted);
				success = true;
			}
			writer.Close();
			stream.Close();
		}
		catch
		{
			success = false;
			if (stream != null)
			{
				stream.Close();
			}
		}
		return success;
	}

	public static bool TryReadEncryptedFile(string sFilePath, out string strDecryptedData)
	{
		bool success = false;
		// Stays empty if the file can't be opened or read, but becomes null when decryption fails.
		strDecryptedData = string.Empty;
		Stream stream = null;
		Encoding encoding = Encoding.UTF8;
		try
		{
			stream = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);
			string text = new StreamReader(stream, encoding).ReadToEnd();
			stream.Close();
			success = CryptoUtil.TryDecrypt(text, out strDecryptedData);
		}
		catch
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
		return success;
	}
}
