/*
 * Keeps one in-memory object each for player, vehicle, options and scene data in static fields,
 * and writes or reads each one to its own file under Application.persistentDataPath with
 * BinaryFormatter. Callers store an object with a Set method and then call the matching Save, or
 * they call a Load method and, when it returns true, read the result through the matching Get
 * method. On the web platform every Save and Load method returns before touching any file. Every
 * Load routes the stream through SaveBinder, which throws on types declared outside this assembly.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

public static class DataManager
{
	/// <summary>
	/// These four fields start null and change only through the Set methods or a successful Load;
	/// each Save logs an error and writes nothing while its field is null.
	/// </summary>
	private static PlayerData playerData;
	private static VehicleData vehicleData;
	private static OptionsData optionsData;
	private static SceneData sceneData;

	/// <summary>
	/// Each name is joined to Application.persistentDataPath with a slash, e.g. persistentDataPath
	/// + "/PlayerData.olr"; the fields are public and not const, so changing one at runtime
	/// redirects both Save and Load for that kind of data.
	/// </summary>
	public static string playerDataStr = "PlayerData.olr";
	public static string vehicleDataStr = "VehicleData.olr";
	public static string optionsDataStr = "OptionsData.olr";
	public static string sceneDataStr = "SceneData.olr";
	public static string currencyDataStr = "CurrencyData.olr";

	public static void SetPlayerData(PlayerData data)
	{
		// Stores the reference as given; nothing reaches disk until SavePlayerData is called.
		playerData = data;
	}

	public static void SetVehicleData(VehicleData data)
	{
		vehicleData = data;
	}

	public static void SetOptionsData(OptionsData data)
	{
		optionsData = data;
	}

	public static void SetSceneData(SceneData data)
	{
		sceneData = data;
	}

	/// <summary>
	/// Saves the player data.
	/// </summary>
	public static void SavePlayerData()
	{
		// Returns before any file access, so a web build neither saves nor logs an error.
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return;
		}

		if(playerData == null)
		{
			Debug.LogError("Unable to save. Player data is empty!");
			return;
		}

		Debug.Log("Saving "+ playerDataStr+ " to " + Application.persistentDataPath);
		BinaryFormatter bf = new BinaryFormatter();

		// Removes any earlier save before File.Create makes a new one; File.Delete does not throw
		// when the file is absent, so a first save also gets through.
		File.Delete(Application.persistentDataPath + "/" + playerDataStr);
		using FileStream file = File.Create (Application.persistentDataPath + "/" + playerDataStr); 
		// Writes the whole object graph reachable from playerData; every type in it must be marked
		// serializable, or Serialize throws.
		bf.Serialize(file, playerData);
		file.Close();
	}

	/// <summary>
	/// Saves the vehicle data.
	/// </summary>
	public static void SaveVehicleData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return;
		}

		if(vehicleData == null)
		{
			Debug.LogError("Unable to save. Vehicle data is empty!");
			return;
		}

		Debug.Log("Saving "+ vehicleDataStr+ " to " + Application.persistentDataPath);
		BinaryFormatter bf = new BinaryFormatter();

		File.Delete(Application.persistentDataPath + "/" + vehicleDataStr);
		using FileStream file = File.Create (Application.persistentDataPath + "/" + vehicleDataStr); 
		bf.Serialize(file, vehicleData);
		file.Close();
	}

	/// <summary>
	/// Saves the options data.
	/// </summary>
	public static void SaveOptionsData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return;
		}

		if(optionsData == null)
		{
			Debug.LogError("Unable to save. Options data is empty!");
			return;
		}

		Debug.Log("Saving "+ optionsDataStr+ " to " + Application.persistentDataPath);
		BinaryFormatter bf = new BinaryFormatter();

		File.Delete(Application.persistentDataPath + "/" + optionsDataStr);
		using FileStream file = File.Create (Application.persistentDataPath + "/" + optionsDataStr); 
		bf.Serialize(file, optionsData);
		file.Close();
	}

	public static void SaveSceneData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return;
		}

		if(sceneData == null)
		{
			Debug.LogError("Unable to save. Scene data is empty!");
			return;
		}

		Debug.Log("Saving "+ sceneDataStr+ " to " + Application.persistentDataPath);
		BinaryFormatter bf = new BinaryFormatter();

		File.Delete(Application.persistentDataPath + "/" + sceneDataStr);
		using FileStream file = File.Create (Application.persistentDataPath + "/" + sceneDataStr); 
		bf.Serialize(file, sceneData);
		file.Close();
	}

	/// <summary>
	/// Loads the player data.
	/// </summary>
	public static bool LoadPlayerData()
	{
		// Returns false instead of throwing both on the web platform and when no file exists yet.
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return false;
		}

		if (File.Exists(Application.persistentDataPath + "/" + playerDataStr))
		{
			Debug.Log("Loading "+ playerDataStr+ " from " + Application.persistentDataPath);
			BinaryFormatter bf = new BinaryFormatter();
			// Every type named in the stream is checked by SaveBinder before it is created.
			bf.Binder = new SaveBinder();
			
			using FileStream file = File.Open(Application.persistentDataPath + "/" + playerDataStr, FileMode.Open);
			// The field is assigned only after Deserialize returns, so if it throws, whether from
			// SaveBinder or from a damaged file, the previous playerData stays and the exception
			// reaches the caller; a stream whose root is some other type fails the cast with
			// InvalidCastException.
			playerData  = (PlayerData)bf.Deserialize(file);
			file.Close();
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Loads the vehicle data.
	/// </summary>
	public static bool LoadVehicleData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return false;
		}

		if (File.Exists(Application.persistentDataPath + "/" + vehicleDataStr))
		{
			Debug.Log("Loading "+ vehicleDataStr+ " from " + Application.persistentDataPath);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			
			using FileStream file = File.Open(Application.persistentDataPath + "/" + vehicleDataStr, FileMode.Open);
			vehicleData  = (VehicleData)bf.Deserialize(file);
			file.Close();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Loads the options data.
	/// </summary>
	public static bool LoadOptionsData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return false;
		}

		if (File.Exists(Application.persistentDataPath + "/" + optionsDataStr))
		{
			Debug.Log("Loading "+ optionsDataStr+ " from " + Application.persistentDataPath);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			
			using FileStream file = File.Open(Application.persistentDataPath + "/" + optionsDataStr, FileMode.Open);
			optionsData  = (OptionsData)bf.Deserialize(file);
			file.Close();
			
			return true;
		}
		
		return false;
	}

	public static bool LoadSceneData()
	{
		if(LevelLoader.GetPlatform() == Platform.WEB)
		{
			Debug.Log("Platform is a webplayer!");		
			return false;
		}

		if (File.Exists(Application.persistentDataPath + "/" + sceneDataStr))
		{
			Debug.Log("Loading "+ sceneDataStr+ " from " + Application.persistentDataPath);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveBinder();
			
			using FileStream file = File.Open(Application.persistentDataPath + "/" + sceneDataStr, FileMode.Open);
			sceneData  = (SceneData)bf.Deserialize(file);
			file.Close();
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns null until SetPlayerData or a successful LoadPlayerData has stored a value.
	/// </summary>
	public static PlayerData GetPlayerData()
	{
		return playerData;
	}

	public static VehicleData GetVehicleData()
	{
		return vehicleData;
	}

	public static OptionsData GetOptionsData()
	{
		return optionsData;
	}

	public static SceneData GetSceneData()
	{
		return sceneData;
	}

	/// <summary>
	/// A save may hold only the game's own types and lists of them.
	/// </summary>
	class SaveBinder : SerializationBinder
	{
		/// <summary>
		/// Lets a type through only if it, or for a List&lt;T&gt; its element type T, is declared
		/// in the same assembly as DataManager, and then returns the resolved type itself. Example:
		/// a List whose element type is declared in this assembly passes and the List type is
		/// returned, while List&lt;int&gt; throws because int lives elsewhere.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve, and the check below turns
			// that into a SerializationException.
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			System.Type saved = type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : type;
			if (saved == null || saved.Assembly != typeof(DataManager).Assembly)
			{
				throw new SerializationException("Unexpected type in save: " + typeName);
			}
			return type;
		}
	}
}
