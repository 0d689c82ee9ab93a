/*
 * Keeps the list of completed in-app purchases as a lazily created singleton, stores it as XML in
 * the persistent data folder, and drives the Android billing plugin through static JNI calls. Load
 * decrypts the file, deserializes it into the singleton and encrypts it again. If nothing could be
 * read, it asks the store to restore transactions instead. Purchases passed to UpdatePurchase are
 * added to the list and saved at once. Billing is started on demand before any purchase or restore
 * request.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

[System.Serializable]
public class AndroidPurchases : ISerializable{
	private static AndroidPurchases instance;
	private List<PurchaseInfo> _purchaseinfos;
	private static string publicKey = "YOUR_PUBLIC_KEY_PART_1";
	
	public static string[] PurchasableItems {
		get {
			return purchasableitems;
		}
	}
	
	public static AndroidPurchases Instance {
		get {
			if (instance == null) {
				instance = new AndroidPurchases();
			}
			return instance;
		}
	}
	
	
	public List<PurchaseInfo> PurchaseInfos
	{
		get
		{
            return _purchaseinfos;		
        }
		set
        {
			_purchaseinfos = value;
        }
	}
	public AndroidPurchases(){
		_purchaseinfos = new List<PurchaseInfo>();
		// Only a scene object with this exact name is used; otherwise the static receiver keeps
		// its earlier value, which LogInfo later reads.
		if(GameObject.Find("UnityGameObjectReceiver")){
			unitygameobjectreceiver = GameObject.Find("UnityGameObjectReceiver").GetComponent<UnityGameObjectReceiver>();
		}
		// Resets the shared flag, so the next purchase or restore calls into the plugin again.
		started = false;
	}
		
	public static void UpdatePurchase(PurchaseInfo purchaseInfo) {
		if (purchaseInfo == null) {
			return;
		}
		// If purchase is successful, add purchaseInfo to purchaseInfoArray
		if (purchaseInfo.purchaseState == "PURCHASED" &&
            !Instance.PurchaseInfos.Contains(purchaseInfo)) {
			Instance.PurchaseInfos.Add(purchaseInfo);
			Save();
		}		
	}
	/// <summary>
	/// True once any purchase is stored, whatever its product.
	/// </summary>
	public static bool HasPurchased() {
		return (Instance.PurchaseInfos.Count>0);
	}
	public static bool HasPurchased(string productid) {
		foreach (PurchaseInfo purchaseInfo in Instance.PurchaseInfos) {
			if (purchaseInfo.productId == productid) {
				return true;
			}
		}
		return false;
	}
	
	private static string[] purchasableitems = new string[] {
			"mode_creative"
	};
	private static string purchasefilename = "AndroidPurchases.PUR";
	private static bool started = false;
	private static UnityGameObjectReceiver unitygameobjectreceiver;
	
	
	public static void Load() {

		string path = Application.persistentDataPath + "/" + purchasefilename;
		if(File.Exists(path))
			CSCrypto.decryptXml(path);
		// DeSerializObject gives null for a missing file or any read or parse error, which starts
		// a restore; the Instance getter then creates an empty list.
		instance = DeSerializObject<AndroidPurchases>(path);
		if (instance == null) {
			RestoreTransactions();
		}
		// Puts the file back into its encrypted form after reading.
		if(File.Exists(path))
			CSCrypto.encryptXml(path);	
	}

	
	private static void Save() {
		Debug.Log("Saving Purchases.");
		string path = Application.persistentDataPath + "/" + purchasefilename;
		// Writes the whole singleton as XML; encryptXml then replaces the content of the
		// PurchaseInfos element with ciphertext.
		SerializeObject<AndroidPurchases>(path, AndroidPurchases.Instance);
		if(File.Exists(path))
			CSCrypto.encryptXml(path);	
	}
	
	
	public static void SerializeObject<T>(string filename, T data)
	{
	    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
	
	    TextWriter textWriter = new StreamWriter(filename);
	    serializer.Serialize(textWriter, data);
	    textWriter.Close();
	}

	public static T DeSerializObject<T>(string filename)
	{
		try {
			using (Stream stream = new FileStream(filename, FileMode.Open))
			{

				XmlSerializer deserializer = new XmlSerializer(typeof(T));
				T data =  (T)deserializer.Deserialize(stream);
				stream.Close();
				return data;
				
			}
		}
		catch {
			// Every exception ends here, so callers get default(T), which is null for a class.
			return default(T);
		}

	}

	public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
	}
	
	
	
	
	
	public static void StartInAppBilling()
	{
		// The static flag stops the plugin from being started twice; StopInAppBilling and the
		// constructor clear it.
		if(!started){
			started = true;
			Debug.Log ("StartInAppBilling");
			AndroidJavaClass jc = new AndroidJavaClass("com.platoevolved.inappbilling.UnityAndroidInterface");
			// The key handed to the plugin joins five trimmed pieces in order: publicKey, the
			// first local in getPublicKey, its argument, then its other two locals.
			jc.CallStatic("StartInAppBilling", publicKey.Trim() + getPublicKey("YOUR_PUBLIC_KEY_PART_3").Trim());
		}
	}
	
	public static void StopInAppBilling(){
		if(started){
			// Cleared before the call, so a stop that fails still counts as stopped and is only
			// logged.
			started = false;
			Debug.Log ("StopInAppBilling");
			try {
				AndroidJavaClass jc = new AndroidJavaClass("com.platoevolved.inappbilling.UnityAndroidInterface");
				jc.CallStatic("StopInAppBilling");
			} catch(System.Exception e){
				Debug.Log (e.Message);
			}
		}
	}
		
	public static void PurchaseItem(string productID) {
		// Starts billing first if needed, so a purchase works without a separate start call.
		StartInAppBilling();
		Debug.Log("ANDROID - PurchaseItem");
		AndroidJavaClass jc = new AndroidJavaClass("com.platoevolved.inappbilling.UnityAndroidInterface");
		jc.CallStatic("PurchaseItem", productID);
	}
	
	/*Google said "Please inform your users that they must already have an active account on the Android device (logged in to Google Play)!"*/
	public static void RestoreTransactions() {
		StartInAppBilling();
		Debug.Log("ANDROID - RestoreTransactions");
		AndroidJavaClass jc = new AndroidJavaClass("com.platoevolved.inappbilling.UnityAndroidInterface");
		jc.CallStatic("RestoreTransactions");
	}

	public static string LogInfo() {
		return unitygameobjectreceiver.logInfo;
	}
	


	
	private static string getPublicKey(string k4){
		string key3a = "YOUR_PUBLIC_KEY_PART_2";
		string key4 = "YOUR_PUBLIC_KEY_PART_4";
		string key5 = "YOUR_PUBLIC_KEY_PART_5";

		return key3a.Trim() + k4.Trim() + key4.Trim() + key5.Trim();
	}
}
