/*
 * One row of the weapon shop list. It fills the level, attack, speed, cost and skill-name labels
 * from the weapon data for one katana type and level. It also swaps between a weapon picture and a
 * placeholder, and picks the picture from an atlas by sprite name according to the level's tier.
 */
using UnityEngine;

public class ItemShopItem : MonoBehaviour {

	public exSpriteFont levelVal;
	public exSpriteFont attackVal;
	public exSpriteFont speedVal;
	public exSpriteFont specialVal;
	public exSpriteFont costVal;
	
	public exSprite weaponImg;
	public exSprite noneWpnImg;

	public exAtlas weaponAtlas;

	public EX2D_Button buyButton;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The level label reads "Level " plus the level, e.g. "Level 3". The other stats are printed
	/// as plain numbers, and the special label shows the skill's name.
	/// </summary>
	public void setTextsByKatanaType(int katanaType, int level){

		WeaponData wpndata = WeaponDataController.GetInstance().getCurrentWeaponData(katanaType, level);

		levelVal.text = "Level " + wpndata.level;
		attackVal.text = string.Empty + wpndata.attack;
		speedVal.text = string.Empty + wpndata.speed;
		costVal.text = string.Empty + wpndata.cost;

		SkillData skillData = wpndata.getSkillData();
		specialVal.text = string.Empty + skillData.name;

	}

	public void enableWeaponImg(){
		weaponImg.enabled = true;
		noneWpnImg.enabled = false;
	}

	public void disableWeaponImg(){
		weaponImg.enabled = false;
		noneWpnImg.enabled = true;
	}

	private void setWeaponImg(string name){
		// Looks up the sprite's index in weaponAtlas by its name.
		weaponImg.SetSprite(weaponAtlas, weaponAtlas.GetIndexByName(name), false);
	}

	public void setWeaponImgByLevel(int katanaType, int level){
		
		WeaponDataList wpnDataList = WeaponDataController.GetInstance().weaponDataListList[katanaType];
        // The list's index hash is rebuilt on every call before getData looks up the level.
        wpnDataList.initIdArrayPosHash();
		WeaponData wpndata = wpnDataList.getData(level);
		
		// There are three tiers. Levels below KATANA_FIRSTFORM_MAXLEVEL use the first set of
		// names, levels below KATANA_SECONDFORM_MAXLEVEL use the "_m" names, and all higher levels
		// use the "_l" names. A katana type outside the three cases leaves the sprite as it was.
		if(wpndata.level < WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL){
			switch(katanaType){
				case WeaponCollisionController.KATANATYPE_FIRE : setWeaponImg("firesword_s"); break;
				case WeaponCollisionController.KATANATYPE_LIGHTENING : setWeaponImg("katana"); break;
				case WeaponCollisionController.KATANATYPE_WATER : setWeaponImg("watersword_s"); break;
			}

		}else if(wpndata.level < WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL){
			switch(katanaType){
			case WeaponCollisionController.KATANATYPE_FIRE : setWeaponImg("firesword_m"); break;
			case WeaponCollisionController.KATANATYPE_LIGHTENING : setWeaponImg("lightening_m"); break;
			case WeaponCollisionController.KATANATYPE_WATER : setWeaponImg("watersword_m"); break;
			}
		}else{
			switch(katanaType){
			case WeaponCollisionController.KATANATYPE_FIRE : setWeaponImg("firesword_l"); break;
			case WeaponCollisionController.KATANATYPE_LIGHTENING : setWeaponImg("lightening_l"); break;
			case WeaponCollisionController.KATANATYPE_WATER : setWeaponImg("watersword_l"); break;
			}
		}
	}

}
