/*
 * Drives one shop list entry: text fields for a weapon's stats, a buy button and a weapon sprite
 * that is rebuilt on each setWeaponImage call. setWeaponImage loads a prefab named after the
 * weapon, destroys the previous sprite, instantiates the new one, then lets getSwordImg pick an
 * atlas image from the weapon's type and current level before parenting and placing the sprite
 * under this entry.
 */
using UnityEngine;

public class WeaponListItem : MonoBehaviour
{
	public exSpriteFont weaponTitle;
	public exSpriteFont levelValue;
	public exSpriteFont priceTitle;
	public exSpriteFont priceValue;
	public exSpriteFont atkValue;
	public exSpriteFont spdValue;
	public exSpriteFont hpValue;
	public GameObject buyButton;
	public exSpriteFont buttonWord;
	private GameObject weaponSprite;
	public GameObject weaponInfo;

	public exAtlas weaponAtlas;


	public void changeBuy2Upgrade ()
	{
		buttonWord.text = "Upgrade";

	}

	public void setWeaponImage (int katanatype)
	{
		//武器の種類を名前で表す
		string weaponName = WeaponDataController.GetInstance ().getWeaponName (katanatype);

		// The prefab must sit in a Resources folder at Prefabs/ShopItems/ShopItem_ followed by the
		// name that getWeaponName returns.
		GameObject currentWeapon = (GameObject)UnityEngine.Resources.Load ("Prefabs/ShopItems/ShopItem_" + weaponName, typeof(GameObject));
		//武器スプライトが表示されていたら削除する
		if (weaponSprite != null) {
			// Destroy takes effect at the end of the frame, and the reference is replaced on the
			// next step.
			Destroy (weaponSprite);
		}
		//新たに武器スプライトをインスタンス化する
		weaponSprite = Instantiate (currentWeapon) as GameObject;
		//武器スプライトにテクスチャを割り当てる
		getSwordImg (katanatype);
		//parentを指定
		weaponSprite.transform.parent = transform;
		//武器スプライトの座標、回転、スケールを指定
		weaponSprite.transform.localPosition = new Vector3 (21.55414f, -15.0f, -10.0f);
		weaponSprite.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -75));
		weaponSprite.transform.localScale = Vector3.one;
	}

	public void undisplayWeaponInfo ()
	{
		Destroy (weaponInfo);
	}

	//指定された名前に対応するテクスチャを指定する
	private void setSwordImg (string name)
	{
		// The sprite prefab must carry an exSprite component, and weaponSprite must already be
		// instantiated when this runs.
		exSprite sprite = weaponSprite.GetComponent<exSprite> ();
		//(子孫の)spriteにtextureを設定
		sprite.SetSprite (weaponAtlas, weaponAtlas.GetIndexByName (name), false);
		
	}

	private void getSwordImg (int katanaType)
	{
		//レベルによって武器のテクスチャを変化させる
		WeaponDataList weaponDataList = WeaponDataController.GetInstance ().weaponDataListList [katanaType];
		int level = WeaponDataController.GetInstance ().getCurrentWeaponLevel (katanaType);
		weaponDataList.initIdArrayPosHash ();
		WeaponData weaponData = weaponDataList.getData (level);

		// The level picks one of three image forms: below KATANA_FIRSTFORM_MAXLEVEL the first
		// form, below KATANA_SECONDFORM_MAXLEVEL the _m image, and otherwise the _l image. A
		// katanaType that matches none of the three constants leaves the prefab's own image in
		// place.
		if (weaponData.level < WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL) {
			switch (katanaType) {
			case WeaponCollisionController.KATANATYPE_FIRE:
				//FireSword
				setSwordImg ("firesword_s");
				break;
			// The lightning sword's first form uses the atlas entry "katana" rather than a
			// lightening_s name.
			case WeaponCollisionController.KATANATYPE_LIGHTENING:
				//LightningSword
				setSwordImg ("katana");
				break;
			case WeaponCollisionController.KATANATYPE_WATER:
				//WaterSword
				setSwordImg ("watersword_s");
				break;
			}
		} else if (weaponData.level < WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL) {
			switch (katanaType) {
			case WeaponCollisionController.KATANATYPE_FIRE:
				//FireSword
				setSwordImg ("firesword_m");
				break;
			case WeaponCollisionController.KATANATYPE_LIGHTENING:
				//LightningSword
				setSwordImg ("lightening_m");
				break;
			case WeaponCollisionController.KATANATYPE_WATER:
				//WaterSword
				setSwordImg ("watersword_m");
				break;
			}
		} else {
			switch (katanaType) {
			case WeaponCollisionController.KATANATYPE_FIRE:
				//FireSword
				setSwordImg ("firesword_l");
				break;
			case WeaponCollisionController.KATANATYPE_LIGHTENING:
				//LightningSword
				setSwordImg ("lightening_l");
				break;
			case WeaponCollisionController.KATANATYPE_WATER:
				//WaterSword
				setSwordImg ("watersword_l");
				break;
			}
		}
	}
}
