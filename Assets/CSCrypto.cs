/*
 * Encrypts and decrypts the purchase list of a saved XML file in place with Rijndael in CBC mode.
 * encryptXml replaces the inner XML of the PurchaseInfos element with its Base64 ciphertext.
 * decryptXml reads that text back from the root element and restores it as XML, so the two calls
 * must alternate on the same file. The key comes from a password that initSequence builds from a
 * fixed prefix and the device's unique identifier, so a file decrypts only where that identifier
 * is the same.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Text;
using System.Security.Cryptography;

public class CSCrypto : MonoBehaviour{
	
	private static string cKey = "YOUR_KEY";
	
	private static string sSequence;
	private static string intVector = "YOUR_16_CHAR_IV_";
	//must be 16 chars

	
	private static string saltValue = "YOUR_SALT_VALUE"; //can be any string
	private static string hashAlgorithm = "MD5";//can be "MD5"

	private static int passwordIterations = 2; //can be any number
	private static int keySize = 128;    //can be 192 or 128; must be 128

	public static void encryptXml(string filepath)
	{
		writeXml(filepath,encrypt(readXml(filepath)));
	}

	public static void decryptXml(string filepath)
	{
		writeXml(filepath,decrypt(readCXml(filepath)));
	}

	
	private static string readXml(string filepath)
	{
		XmlDocument ss = new XmlDocument();
		// Turns off resolving external resources such as DTDs while loading.
		ss.XmlResolver = null;
		ss.Load(filepath);
		XmlNodeList aList = ss.GetElementsByTagName("PurchaseInfos");
		
		// Precondition: the file has a PurchaseInfos element; only the first one is read.
		return aList[0].InnerXml;
	}
	
	private static string readCXml(string filepath)
	{
		XmlDocument ss = new XmlDocument();
		ss.XmlResolver = null;
		ss.Load(filepath);
		XmlNodeList aList = ss.GetElementsByTagName("AndroidPurchases");
		
		
		// The root's InnerText joins all of its text, which in an encrypted file is the Base64
		// ciphertext inside PurchaseInfos.
		return aList[0].InnerText;
	}
	
	
	private static void writeXml(string filepath, string data)
	{
		XmlDocument ss = new XmlDocument();
		ss.XmlResolver = null;
		ss.Load(filepath);
		XmlNodeList aList = ss.GetElementsByTagName("PurchaseInfos");
		aList[0].InnerXml = data;
		ss.Save(filepath);
	}

	private static string encrypt(string toEncrypt)
	{
			try {      
			
			initSequence();
			
			
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] IVBytes = encoding.GetBytes(intVector);  
			byte[] sourceTextBytes = Encoding.UTF8.GetBytes(toEncrypt);
			byte[] Salt = encoding.GetBytes(saltValue);

			// Decryption only works because decrypt feeds the same password, salt, hash and
			// iteration count here and so gets the same key.
			PasswordDeriveBytes secretKey = new PasswordDeriveBytes(sSequence, Salt, hashAlgorithm, passwordIterations);
			
			//creating actual symetric key using process we defined
			byte[] keyBytes = secretKey.GetBytes(keySize / 8);

			RijndaelManaged symmetricKey = new RijndaelManaged();
			symmetricKey.Key = keyBytes;

			// The UTF-8 bytes of the IV must number 16, the default Rijndael block size, or
			// setting IV throws.
			symmetricKey.IV = IVBytes;
			symmetricKey.Mode = CipherMode.CBC;
			// Zero padding fills the last 16-byte block with zero bytes, and decrypt uses the same
			// mode without stripping them.
			symmetricKey.Padding = PaddingMode.Zeros;
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor();



			byte[] cipherTextBytes = encryptor.TransformFinalBlock(sourceTextBytes, 0, sourceTextBytes.Length);

			string cipherText = Convert.ToBase64String(cipherTextBytes, 0, cipherTextBytes.Length);

			return cipherText;
			}
			catch (Exception) {
			// Rethrows unchanged, so callers such as Load see the original exception.
			throw;
			}
	}
	
	private static string decrypt(string toDecrypt)
	{
		try {
			
			initSequence();
			
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] IVBytes = encoding.GetBytes(intVector);
			byte[] cipherTextBytes = Convert.FromBase64String(toDecrypt);
			byte[] Salt = encoding.GetBytes(saltValue);



			PasswordDeriveBytes secretKey = new PasswordDeriveBytes(sSequence, Salt, hashAlgorithm, passwordIterations);


			//creating actual symetric key using process we defined
			byte[] keyBytes = secretKey.GetBytes(keySize / 8);

			RijndaelManaged symmetricKey = new RijndaelManaged();
			symmetricKey.Key = keyBytes;

			symmetricKey.IV = IVBytes;
			symmetricKey.Mode = CipherMode.CBC;
			symmetricKey.Padding = PaddingMode.Zeros;
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor();

			byte[] plainTextBytes = decryptor.TransformFinalBlock(cipherTextBytes, 0, cipherTextBytes.Length);


			string plainText = Encoding.UTF8.GetString(plainTextBytes);

			return plainText;
			}
			catch (Exception) {
			throw;
			}
	}
	
	
	private static void initSequence() {
		// Example: with a 10-character cKey, positions 10 to 15 take id[0] to id[5]. If id had
		// only 3 characters, i values 13, 14 and 15 append "13", "14" and "15", giving 21
		// characters. A cKey of 16 or more characters is used alone.
		string id = SystemInfo.deviceUniqueIdentifier;
		sSequence = cKey;
		for(int i=cKey.Length;i<16;i++){
			if(id.Length>(i-cKey.Length)){
				sSequence += id[i-cKey.Length];
			}
			else{
				sSequence += i.ToString();
			}
		}
	}
	
}
