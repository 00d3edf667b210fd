using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting.Messaging;
using UnityEngine;

/// <summary>
/// Binary serializer.
/// </summary>
public class BinarySerializer : MonoBehaviour
{
    /// <summary>
    /// The header handler.
    /// </summary>
    public HeaderHandler headerHandler;
    
    //reference to the Header objects in memory
	public Header[] headers = new Header[] {};

	/// <summary>
	/// The item is written as Base64 text through BinaryFormatter, so its type must be
	/// serializable; the headers array is stored alongside it.
	/// </summary>
	public void SaveData(string prefsName, object item){
        ProtectedPrefs.SetString(prefsName, Serialize(item));
    }
    
	/// <summary>
	/// Load data from persistent storage.
	/// </summary>
    public T LoadData<T> (string prefsName){
        // A missing key returns default(T): null for reference types, zero for value types.
        if(!ProtectedPrefs.HasKey(prefsName))
			return default(T);
        return Deserialize<T>(ProtectedPrefs.GetString(prefsName));
    }
    
    /// <summary>
    /// Serialize the specified obj.
    /// </summary>
    /// <param name="obj">Object.</param>
    string Serialize(object obj){
        using(MemoryStream memoryStream = new MemoryStream()){
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            //serialize the object together with the headers
			binaryFormatter.Serialize(memoryStream, obj, headers);
            return Convert.ToBase64String(memoryStream.ToArray());
        }
    }
    
    /// <summary>
    /// Deserialize the specified str.
    /// </summary>
    /// <param name="str">String.</param>
    T Deserialize<T> (string str){
        // FormatException is thrown if the stored string is not valid Base64.
        byte[] data = Convert.FromBase64String(str);
        using(MemoryStream memoryStream = new MemoryStream(data)){
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            //use the header handler delegate while deserializing
			return (T) binaryFormatter.Deserialize(memoryStream, headerHandler);
        }
    }
}
