// Small working replacement of the NGUI classes that the scripts use, written from their calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the root of the UI.
/// </summary>
public class UIRoot : MonoBehaviour { }

static public class NGUITools
{
	/// <summary>
	/// The T on that object or on its nearest parent, else null.
	/// </summary>
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// A whole number from min to max, both included.
	/// </summary>
	static public int RandomRange (int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}

public class InvBaseItem
{
	public int minItemLevel;
	public int maxItemLevel;
}

public class InvGameItem
{
	public enum Quality
	{
		Lowest = 0,
		Highest = 11,
	}

	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem (int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvDatabase : MonoBehaviour
{
	/// <summary>
	/// The databases in the scene.
	/// </summary>
	static public List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake () { list.Add(this); }

	void OnDestroy () { list.Remove(this); }

	/// <summary>
	/// The base item of that ID, its index in the first database, or null.
	/// </summary>
	static public InvBaseItem FindByID (int id)
	{
		if (list.Count == 0 || id < 0 || id >= list[0].items.Count) return null;
		return list[0].items[id];
	}
}

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	public void Equip (InvGameItem item)
	{
		equippedItems.Add(item);
	}
}
