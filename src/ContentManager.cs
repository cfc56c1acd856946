/*
 * Holds the prefab and data lists set in the scene and finds entries in them by type with a linear
 * search, returning the first match or the default value when none matches. Menu weapon data is
 * found by gun type or shop type; in-game weapons, bullets and sleeves are found by their own
 * types. The two list properties return the lists themselves, so callers can change them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's prefabs: menu weapon data, in-game weapons, bullets and sleeves, found by type.
/// </summary>
public class ContentManager : SingletonMonoBehaviour<ContentManager>
{
	/// <summary>
	/// In the order the weapon carousel shows them.
	/// </summary>
	[SerializeField]
	private List<GUIWeapon> allGUIWeapons = new List<GUIWeapon>();

	[SerializeField]
	private List<GunType> specialGuns = new List<GunType>();

	[SerializeField]
	private List<WeaponBase> ingameWeapons = new List<WeaponBase>();

	[SerializeField]
	private List<BulletBase> bullets = new List<BulletBase>();

	[SerializeField]
	private List<SleeveBase> sleeves = new List<SleeveBase>();

	public List<GUIWeapon> AllGUIWeapons
	{
		get { return allGUIWeapons; }
	}

	public List<GunType> SpecialGuns
	{
		get { return specialGuns; }
	}

	public GUIWeapon GetGUIWeaponByType(GunType type)
	{
		// When two entries share a gun type, the earlier one in the carousel order wins.
		return allGUIWeapons.Find(item => item.GunType == type);
	}

	public GUIWeapon GetWeaponByShopType(GunShopType type)
	{
		return allGUIWeapons.Find(item => item.BuyType == type);
	}

	public WeaponBase GetIngameWeaponByType(GunType type)
	{
		return ingameWeapons.Find(item => item.GunType == type);
	}

	public BulletBase GetBulletByType(BulletType type)
	{
		return bullets.Find(item => item.BulletType == type);
	}

	public SleeveBase GetSleeveByType(SleeveType type)
	{
		return sleeves.Find(item => item.SleeveType == type);
	}
}
