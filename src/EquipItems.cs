/*
 * Equips this object once, at start, with items looked up by ID, each given a random quality and
 * level, and adds an InvEquipment component if none exists; the script then removes itself.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();
			var qualityElements = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				var id = itemIDs[i];
				var baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					var item = new InvGameItem(id, baseItem);
					// Random.Range on ints excludes the upper bound, so quality values run from 0
					// to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityElements);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Removes only this script, not the game object, and does so even when no IDs were set.
		Destroy(this);
	}
}
