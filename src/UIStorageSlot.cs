using UnityEngine;

/// <summary>
/// Storage slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// Item that should be displayed.
	/// </summary>

	override protected InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Store the specified item.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// With no storage set, nothing is stored and the item is handed back.
		return storage != null ? storage.Replace(slot, item) : item;
	}
};
