// The host's part: the inventory example scene, built in code. Placeholder items over four slots,
// with empty models as their attachments.
using System.Linq;
using UnityEngine;
using static Scene;

public static class InventoryScene
{
    public static void Build()
    {
        Host.Load(Create);
    }

    static void Create()
    {
        // An item's id is its index here: Sword 0, Buckler 1, Chainmail 2, Helm 3, Axe 4. Sword
        // and Axe share the Weapon slot.
        var items = new[] { ("Sword", InvBaseItem.Slot.Weapon), ("Buckler", InvBaseItem.Slot.Shield), ("Chainmail", InvBaseItem.Slot.Body), ("Helm", InvBaseItem.Slot.Head), ("Axe", InvBaseItem.Slot.Weapon) };
        Obj("Item Database").AddComponent<InvDatabase>().items = items
            .Select((item, id) => new InvBaseItem { id = id, name = item.Item1, slot = item.Item2, attachment = Host.Prefab(item.Item1 + " Model") })
            .ToList();

        GameObject character = Obj("Character");
        var equipment = character.AddComponent<InvEquipment>();
        // The character starts wearing items 0 and 2, the Sword and the Chainmail.
        character.AddComponent<EquipItems>().itemIDs = new[] { 0, 2 };
        var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Head };
        foreach (InvBaseItem.Slot slot in slots)
            Obj(slot + " Point", character.transform).AddComponent<InvAttachmentPoint>().slot = slot;

        GameObject panel = Obj("Inventory");
        panel.AddComponent<UIPanel>();
        Button<EquipRandomItem>("ButtonEquipRandom", panel.transform).GetComponent<EquipRandomItem>().equipment = equipment;
        foreach (InvBaseItem.Slot slot in slots)
        {
            var equipmentSlot = Slot<UIEquipmentSlot>(slot + "Slot", panel);
            equipmentSlot.equipment = equipment;
            equipmentSlot.slot = slot;
        }
        var storage = Obj("Storage", panel.transform).AddComponent<UIItemStorage>();
        // Four storage slots, numbered 0 to 3 but named Storage1 to Storage4.
        for (int i = 0; i < 4; i++)
        {
            var storageSlot = Slot<UIStorageSlot>("Storage" + (i + 1), panel);
            storageSlot.storage = storage;
            storageSlot.slot = i;
        }
    }

    /// <summary>A slot labelled with its name, and a label below for the item it holds.</summary>
    static T Slot<T>(string name, GameObject panel) where T : UIItemSlot
    {
        GameObject go = Obj(name, panel.transform);
        go.AddComponent<UILabel>().text = name;
        var slot = go.AddComponent<T>();
        slot.label = Label("Item", slot, string.Empty);
        return slot;
    }
}
