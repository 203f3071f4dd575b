/*
 * Serializable save record holding a high score and per-type collectible counts. The counts are
 * kept as a list of type and count pairs and converted to and from a dictionary by the setter and
 * getter.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerData
{
	int highScore;

	List<CollectiblesCount> collectiblesCountList;

	public PlayerData() { }

	/// <summary>
	/// Rebuilds the list in CollectibleType declaration order, keeping only types present in the
	/// argument; a null dictionary throws.
	/// </summary>
	public void SetCollectibleCount(Dictionary<CollectibleType, int> collectiblesCount)
	{
		collectiblesCountList = null;
		collectiblesCountList = new List<CollectiblesCount> ();
		foreach (var type in (CollectibleType[])Enum.GetValues(typeof(CollectibleType)))
		{
			if (collectiblesCount.ContainsKey (type)) 
			{
				collectiblesCountList.Add (new CollectiblesCount (type, collectiblesCount [type]));
			}
		}
	}

	public void SetHighScore(int highScore)
	{
		this.highScore = highScore;
	}

	public int GetHighScore()
	{
		return highScore;
	}

	/// <summary>
	/// Returns a new dictionary on each call. SetCollectibleCount must have run first, since the
	/// list stays null until then and the loop would throw.
	/// </summary>
	public Dictionary<CollectibleType, int> GetCollectiblesCount()
	{
		Dictionary<CollectibleType, int> collectiblesCount = new Dictionary<CollectibleType, int> ();
		foreach (var count in collectiblesCountList) 
		{
			collectiblesCount.Add (count.GetCollectibleType (), count.GetCount ());
		}
		return collectiblesCount;
	}

	[Serializable]
	class CollectiblesCount
	{
		CollectibleType collectibleType;
		int count;
		public CollectiblesCount(CollectibleType collectibleType, int count)
		{
			this.collectibleType = collectibleType;
			this.count = count;
		}

		public CollectibleType GetCollectibleType()
		{
			return collectibleType;
		}

		public int GetCount()
		{
			return count;
		}
	}
}
