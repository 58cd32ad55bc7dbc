/*
 * On click, equips an item built from a random entry of the first database's list, but only if an
 * equipment target is set and the list is not empty.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		var qualityElements = 12;

		var index = Random.Range(0, items.Count);
		var baseItem = items[index];
		// The list index is used as the item ID.
		var item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityElements);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
