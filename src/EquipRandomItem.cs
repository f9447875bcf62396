/*
 * On click, picks a random base item from the first database list, gives it a random quality and
 * level, and equips it on the assigned equipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This example script demonstrates how one can generate a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		const int maxQuality = 12;

		// The integer form of Random.Range excludes its upper bound, so this is always a valid
		// list index.
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
