using UnityEngine;

/// <summary>
/// Equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Item that should be displayed.
	/// </summary>

	override protected InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Equip the specified item.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// With no equipment set, nothing is stored and the item is handed back.
		return equipment != null ? equipment.Replace(slot, item) : item;
	}
}
