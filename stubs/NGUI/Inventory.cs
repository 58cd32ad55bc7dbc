// Stand-in for the inventory example classes of the NGUI library that EquipItems, EquipRandomItem,
// InvAttachmentPoint, UIEquipmentSlot and UIStorageSlot build on. Not NGUI's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Head,
	}

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
}

[System.Serializable]
public class InvGameItem
{
	/// <summary>
	/// Twelve grades, worst first.
	/// </summary>
	public enum Quality
	{
		Junk,
		Poor,
		Worn,
		Plain,
		Common,
		Fine,
		Good,
		Superior,
		Rare,
		Exotic,
		Epic,
		Legendary,
	}

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem (int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}

	public string name {
		get { return baseItem.name; }
	}
}

/// <summary>
/// Every enabled database is in the static list.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase> ();

	public List<InvBaseItem> items = new List<InvBaseItem> ();

	void OnEnable ()
	{
		list.Add (this);
	}

	void OnDisable ()
	{
		list.Remove (this);
	}

	public static InvBaseItem FindByID (int id)
	{
		return list.SelectMany (db => db.items).FirstOrDefault (item => item.id == id);
	}
}

/// <summary>
/// One item per slot; the item's prefab is shown at the attachment points for its slot.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> _items = new Dictionary<InvBaseItem.Slot, InvGameItem> ();

	public InvGameItem Equip (InvGameItem item)
	{
		return Replace (item.baseItem.slot, item);
	}

	/// <summary>
	/// Returns the item that was in the slot; an item made for another slot is handed back.
	/// </summary>
	public InvGameItem Replace (InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot)
			return item;
		InvGameItem previous = GetItem (slot);
		_items [slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint> ().Where (p => p.slot == slot))
			point.Attach (item != null ? item.baseItem.attachment : null);
		return previous;
	}

	public InvGameItem GetItem (InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return _items.TryGetValue (slot, out item) ? item : null;
	}
}

public class UIItemStorage : MonoBehaviour
{
	readonly Dictionary<int, InvGameItem> _items = new Dictionary<int, InvGameItem> ();

	public InvGameItem GetItem (int slot)
	{
		InvGameItem item;
		return _items.TryGetValue (slot, out item) ? item : null;
	}

	/// <summary>
	/// Returns the item that was in the slot.
	/// </summary>
	public InvGameItem Replace (int slot, InvGameItem item)
	{
		InvGameItem previous = GetItem (slot);
		_items [slot] = item;
		return previous;
	}
}

/// <summary>
/// A click swaps the item the pointer holds with the slot's item; the label shows the slot's item.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem _held;

	public UILabel label;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace (InvGameItem item);

	void OnClick ()
	{
		_held = Replace (_held);
	}

	void Update ()
	{
		if (label != null)
			label.text = observedItem != null ? observedItem.name : string.Empty;
	}
}
