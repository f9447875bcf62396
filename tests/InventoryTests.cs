/*
 * Checks that EquipItems and EquipRandomItem put InvGameItems built from an InvDatabase onto an
 * InvEquipment. The constructor makes a database of two base items, index 0 at level 1 and index 1
 * at levels 5 to 6, plus an equipment on its own Hero object.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : SceneTest
{
    readonly InvDatabase database;
    readonly InvEquipment equipment;

    public InventoryTests()
    {
        database = new GameObject("Database").AddComponent<InvDatabase>();
        database.items.Add(new InvBaseItem { minItemLevel = 1, maxItemLevel = 1 });
        database.items.Add(new InvBaseItem { minItemLevel = 5, maxItemLevel = 6 });
        equipment = new GameObject("Hero").AddComponent<InvEquipment>();
    }

    [Fact]
    public void EquipItemsEquipsEachKnownIdInOrderWarnsOfAnUnknownOneAndRemovesItself()
    {
        GameObject hero = new GameObject("Hero");
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 9, 0 };

        // ID 9 has no entry, so one frame prints a warning and leaves only 1 and 0 equipped, in
        // list order; EquipItems is also expected to add an InvEquipment to its object.
        Assert.Contains("Can't resolve the item ID of 9", ConsoleOutput(() => Host.Step(dt)));
        InvGameItem[] items = hero.GetComponent<InvEquipment>().equippedItems.ToArray();
        Assert.Equal(new[] { 1, 0 }, System.Array.ConvertAll(items, item => item.id));
        Assert.Same(database.items[1], items[0].baseItem);
        // Each level is drawn from its base item's min to max, and quality from 0 to 11.
        Assert.InRange(items[0].itemLevel, 5, 6);
        Assert.Equal(1, items[1].itemLevel);
        Assert.All(items, item => Assert.InRange((int)item.quality, 0, 11));
        // EquipItems is expected to be gone after its single frame.
        Assert.Null(hero.GetComponent<EquipItems>());
    }

    [Fact]
    public void EquipRandomItemEquipsAnItemOfTheFirstDatabaseOnAClick()
    {
        EquipRandomItem button = new GameObject("Button").AddComponent<EquipRandomItem>();
        button.equipment = equipment;
        button.SendMessage("OnClick");

        InvGameItem item = Assert.Single(equipment.equippedItems);
        // The equipped item's id is its index in database.items.
        Assert.Same(database.items[item.id], item.baseItem);
    }

    [Fact]
    public void ClickWithoutEquipmentOrItemsEquipsNothing()
    {
        EquipRandomItem button = new GameObject("Button").AddComponent<EquipRandomItem>();
        // The first click has no equipment to fill and the second has no items to choose from.
        button.SendMessage("OnClick");
        button.equipment = equipment;
        database.items.Clear();
        button.SendMessage("OnClick");

        Assert.Empty(equipment.equippedItems);
    }
}
