/*
 * Checks that the player, vehicle, options and scene saves each survive a round trip through
 * DataManager. The test fills in data objects, hands them to DataManager, saves them, clears the
 * in-memory copies, then loads from disk and compares field by field. At the end it overwrites the
 * player save with a different serialized type and expects loading to throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SavedDataTests : GameTest {

	[Fact]
	public void DataManagerWritesAndReadsBackEachSave() {
		PlayerData player = new PlayerData();
		player.SetHighScore(420);
		// Two collectible types are stored so the lookups below show that each key keeps its own
		// count after loading.
		player.SetCollectibleCount(new Dictionary<CollectibleType, int> { { CollectibleType.CoinBag, 150 }, { CollectibleType.Heart, 3 } });
		VehicleData vehicles = new VehicleData();
		vehicles.SetSelectedVehicle(VehicleName.Shelby);
		// Each vehicle list is built from entries and read back as a lookup keyed by vehicle name
		// (and by gun type for guns), so one Shelby entry per list is enough to check that
		// conversion.
		vehicles.SetPlayerVehicleColorList(new List<VehicleData.VehicleColor> { new VehicleData.VehicleColor(VehicleName.Shelby, VehicleBodyColor.Green) });
		vehicles.SetVehiclePurchaseStatusList(new List<VehicleData.VehiclePurchaseStatus> { new VehicleData.VehiclePurchaseStatus(VehicleName.Shelby, true) });
		vehicles.SetGunPurchaseStatusList(new List<VehicleData.GunPurchaseStatus> { new VehicleData.GunPurchaseStatus(VehicleName.Shelby, GunType.M134, true) });
		SceneData scenes = new SceneData();
		scenes.SetSelectedScene(SceneItems.City);
		scenes.SetSceneDetailsList(new List<SceneData.SceneDetails> { new SceneData.SceneDetails(SceneItems.City, true) });
		DataManager.SetPlayerData(player);
		DataManager.SetVehicleData(vehicles);
		// After loading, only the sound flag and the graphics option of this object are checked.
		DataManager.SetOptionsData(new OptionsData(false, true, VehicleControlOptions.Touch, GraphicsControlOptions.High));
		DataManager.SetSceneData(scenes);
		DataManager.SavePlayerData();
		DataManager.SaveVehicleData();
		DataManager.SaveOptionsData();
		DataManager.SaveSceneData();
		// Clearing every slot makes the getters below return what the loads read from disk;
		// without it the asserts would pass against the objects still held in memory.
		DataManager.SetPlayerData(null);
		DataManager.SetVehicleData(null);
		DataManager.SetOptionsData(null);
		DataManager.SetSceneData(null);

		// The four loads are chained with &&, so a false from any one fails the test and skips the
		// loads after it.
		Assert.True(DataManager.LoadPlayerData() && DataManager.LoadVehicleData() && DataManager.LoadOptionsData() && DataManager.LoadSceneData());
		Assert.Equal(420, DataManager.GetPlayerData().GetHighScore());
		Assert.Equal(150, DataManager.GetPlayerData().GetCollectiblesCount()[CollectibleType.CoinBag]);
		Assert.Equal(3, DataManager.GetPlayerData().GetCollectiblesCount()[CollectibleType.Heart]);
		Assert.Equal(VehicleName.Shelby, DataManager.GetVehicleData().GetSelectedVehicle());
		Assert.Equal(VehicleBodyColor.Green, DataManager.GetVehicleData().GetPlayerVehicleColors()[VehicleName.Shelby]);
		Assert.True(DataManager.GetVehicleData().GetVehiclePurchaseStatus()[VehicleName.Shelby]);
		Assert.True(DataManager.GetVehicleData().GetGunPurchaseStatus()[VehicleName.Shelby][GunType.M134]);
		Assert.False(DataManager.GetOptionsData().GetSound());
		Assert.Equal(GraphicsControlOptions.High, DataManager.GetOptionsData().GetGraphicsControlOption());
		Assert.Equal(SceneItems.City, DataManager.GetSceneData().GetSelectedScene());
		Assert.True(DataManager.GetSceneData().GetSceneDetails()[SceneItems.City]);

		// A save that holds another type is refused.
		using(FileStream file = File.Create(Application.persistentDataPath + "/" + DataManager.playerDataStr))
			new BinaryFormatter().Serialize(file, new List<string> { "other" });
		// The list was written to the same path the player load reads,
		// Application.persistentDataPath plus playerDataStr, so this load meets a List<string>
		// instead of player data.
		Assert.Throws<SerializationException>(() => DataManager.LoadPlayerData());
	}
}
