/*
 * Equipping the RPG hides every weapon in Weapons and then shows RPG alone.
 */
using UnityEngine;

public class WeaponInventory : MonoBehaviour {

	public GameObject[] Weapons;
	public GameObject RPG;

	public void RPGEquipButton()
	{
		foreach (GameObject weapon in Weapons) {
			weapon.SetActive (false);
		}
		RPG.SetActive (true);
	}
}
