/*
 * Spawns the sprite effects for the player's skills. Each public per-level method starts a
 * coroutine, which clones prefabs from spSkillEffectPrefabArray via instantiateEffect, places them
 * relative to the character and spaces them out with WaitForSeconds. Projectile effects get their
 * MovingSkillMotion hit and kill counts from the skill level. The heal coroutine writes HP back to
 * the character status, the weapon data and the UI, and the paralyze coroutine drives
 * EnemyContainerController, then destroys its effects when the paralysis time ends. Several
 * effects call shakeScreen, which shakes the camera and background with iTween and then snaps both
 * back to fixed home positions, while resizeWeaponEffects swaps the particle effect on the weapon
 * bone according to katana type and level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEffectController : EL_Singleton<SkillEffectController>{
	/// <summary>
	/// The levels of each skill are declared in ascending order, and the coroutines compare with
	/// &gt;= as well as ==, so reordering or inserting members changes how many effects each level
	/// spawns.
	/// </summary>
	public enum SkillEffect{
		NONE,
		EXPLOSION01, EXPLOSION02, EXPLOSION03, FIREBALL01, FIREBALL02, FIREBALL03,
		WATER01, WATER02, WATER03, LIGHTENING01, LIGHTENING02, LIGHTENING03,WATER_MULTI01,
		WATER_MULTI02, WATER_MULTI03, METEOR01, METEOR02, METEOR03, HEAL01, HEAL02, HEAL03, PARALYZE01,
		PARALYZE02, PARALYZE03
	};
	
	//Sprite方式のエフェクトプレハブ。
	public GameObject[] spSkillEffectPrefabArray;	// スキルエフェクトのプレハブアレイ
	/// <summary>
	/// Caches prefabs by effect type. instantiateEffect fills an entry from
	/// spSkillEffectPrefabArray the first time a type is used, so the array needs an element at
	/// every EFFECTTYPE index used (0 to 6), and a later change to the array does not reach a type
	/// that is already cached.
	/// </summary>
	private Dictionary<int, GameObject> effectPrefabDictionary;	// エフェクトの差分オブジェクトのディクショナリ
	
	public int sENum = 2;	// 適用するSE数
	public string sEPrefex = "Baku";	// ファイル名の共通前置文字
	
	// エフェクトタイプ
	public const int EFFECTTYPE_EXPLOSION = 0;
	/// <summary>
	/// These values are indexes into spSkillEffectPrefabArray, not SkillEffect members, and several
	/// SkillEffect values share one type: WATER01 and WATER_MULTI03 both use EFFECTTYPE_WATER.
	/// </summary>
	public const int EFFECTTYPE_FIREBALL = 1;
	public const int EFFECTTYPE_WATER = 2;
	public const int EFFECTTYPE_LIGHTENING = 3;
	public const int EFFECTTYPE_METEOR = 4;
	public const int EFFECTTYPE_HEAL = 5;
	public const int EFFECTTYPE_PARALYZE = 6;
	
	/// <summary>
	/// イニシャライズ
	/// </summary>
	protected override void Initialize() {
		// The dictionary must exist before the first instantiateEffect call, which reads it
		// without a null check.
		effectPrefabDictionary = new Dictionary<int, GameObject>();
		
	}
	
	public void Start () {
	}
	
	public void explosion01Explodsion(GameObject mainCharacter){
		// Explosion levels skip animateCharacter, and they skip shakeScreen apart from the
		// fireball that EXPLOSION03 adds.
		StartCoroutine(instantiateExplosionEffect(SkillEffect.EXPLOSION01,EFFECTTYPE_EXPLOSION, mainCharacter));
	}
	
	public void explosion02Explodsion(GameObject mainCharacter){
		StartCoroutine(instantiateExplosionEffect(SkillEffect.EXPLOSION02,EFFECTTYPE_EXPLOSION, mainCharacter));
	}
	
	public void explosion03Explodsion(GameObject mainCharacter){
		StartCoroutine(instantiateExplosionEffect(SkillEffect.EXPLOSION03,EFFECTTYPE_EXPLOSION, mainCharacter));
	}
	
	/// <summary>
	/// Spawns a row of blasts stepping right from 100 units right of and 30 below the character,
	/// one every 0.5 s. EXPLOSION01 gives 2 at x+100 and x+200, EXPLOSION02 gives 4 at x+100,
	/// x+170, x+240 and x+310, and EXPLOSION03 gives the same 4 plus a level-3 fireball. tmpVector
	/// accumulates the offsets, so each blast is placed relative to the one before it.
	/// </summary>
	IEnumerator instantiateExplosionEffect(SkillEffect skill, int type, GameObject mainCharacter){
		Vector3 tmpVector = mainCharacter.transform.position;
		// Among the explosion levels only EXPLOSION03 passes this test. The fireball starts its
		// own coroutine, so it runs alongside these blasts.
		if (skill>= SkillEffect.EXPLOSION03){
			this.fireBall03Effect(mainCharacter, false);
		}
		
		GameObject effectObject = instantiateEffect(type, mainCharacter);
		tmpVector.x += 100f;
		tmpVector.y -= 30f;
		effectObject.transform.position = tmpVector;
		yield return new WaitForSeconds(0.5f);
		// The first comparison holds for every member except NONE, so a second blast always
		// follows. Its spacing is 100 for level 1 and 70 for the other levels.
		if (skill >= SkillEffect.EXPLOSION01 || skill >= SkillEffect.LIGHTENING01){
			GameObject effectObject2;
			effectObject2 = instantiateEffect(type, mainCharacter);
			if (skill == SkillEffect.EXPLOSION01 || skill == SkillEffect.LIGHTENING01){
				tmpVector.x += 100f;
			}else{
				tmpVector.x += 70f;
			}
			
			effectObject2.transform.position = tmpVector;
			yield return new WaitForSeconds(0.5f);
			
		}
		// True for EXPLOSION02 and EXPLOSION03. The fourth blast follows the third after 0.5 s,
		// and the coroutine then ends without waiting again.
		if (skill >= SkillEffect.EXPLOSION02 || skill >= SkillEffect.LIGHTENING02){
			GameObject effectObject3;
			effectObject3 = instantiateEffect(type, mainCharacter);
			tmpVector.x += 70f;
			effectObject3.transform.position = tmpVector;
			yield return new WaitForSeconds(0.5f);
			GameObject effectObject4;
			effectObject4 = instantiateEffect(type, mainCharacter);
			tmpVector.x += 70f;
			effectObject4.transform.position = tmpVector;
			
		}
	}
	
	public void fireBall01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateFireBallEffect(SkillEffect.FIREBALL01, EFFECTTYPE_FIREBALL, mainCharacter));
		
	}
	
	public void fireBall02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateFireBallEffect(SkillEffect.FIREBALL02, EFFECTTYPE_FIREBALL, mainCharacter));
		
	}

	/// <summary>
	/// yieldOff only decides whether the coroutine waits 0.5 s after setting up the fireball.
	/// Explosion level 3 passes false explicitly.
	/// </summary>
	public void fireBall03Effect(GameObject mainCharacter, bool yieldOff=false){
		this.animateCharacter();
		StartCoroutine(instantiateFireBallEffect(SkillEffect.FIREBALL03, EFFECTTYPE_FIREBALL, mainCharacter, yieldOff));
	}
	
	
	/// <summary>
	/// Spawns one fireball 30 right of and 70 above the character and sets its MovingSkillMotion
	/// hit and kill counts to the level number (1, 2 or 3). Any other skill value keeps the
	/// prefab's own counts.
	/// </summary>
	IEnumerator instantiateFireBallEffect(SkillEffect skill, int type, GameObject mainCharacter, bool yieldOff=false){
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject1 = instantiateEffect(type, mainCharacter);
		tmpVector.x += 30f;
		tmpVector.y += 70f;
		effectObject1.transform.position = tmpVector;
		
		// The shake starts in the same frame the fireball appears, before its counts are set.
		this.shakeScreen();
		MovingSkillMotion skillMotion = effectObject1.GetComponent<MovingSkillMotion>();
		if (skill == SkillEffect.FIREBALL01){
			skillMotion.canDamageEnemyNum = 1;
			skillMotion.canKillEnemyNum = 1;
			
		}else if (skill == SkillEffect.FIREBALL02){
			skillMotion.canDamageEnemyNum = 2;
			skillMotion.canKillEnemyNum = 2;
			
			
		}else if (skill == SkillEffect.FIREBALL03){
			skillMotion.canDamageEnemyNum = 3;
			skillMotion.canKillEnemyNum = 3;
			
		}	
		if (!yieldOff){
			yield return new WaitForSeconds(0.5f);
		}
		
		
	}
	
	public void meteor01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateMeteorEffect(SkillEffect.METEOR01, EFFECTTYPE_METEOR, mainCharacter));	
	}
	
	public void meteor02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateMeteorEffect(SkillEffect.METEOR02, EFFECTTYPE_METEOR, mainCharacter));	
	}
	public void meteor03Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateMeteorEffect(SkillEffect.METEOR03, EFFECTTYPE_METEOR, mainCharacter));	
	}
	
	/// <summary>
	/// Drops one meteor at once and then more at 0.3 s intervals: 4 in all for METEOR01, 6 for
	/// METEOR02 and 9 for METEOR03.
	/// </summary>
	IEnumerator instantiateMeteorEffect(SkillEffect skill, int type, GameObject mainCharacter){
		generateMeteor(skill, type, mainCharacter);
		yield return new WaitForSeconds(0.3f);
		if (skill == SkillEffect.METEOR01){
			for (int i = 0;i<3;i++){
				this.generateMeteor(skill, type, mainCharacter);
				yield return new WaitForSeconds(0.3f);
			}
			
		}
		if (skill == SkillEffect.METEOR02){
			for (int i=0;i<5;i++){
				this.generateMeteor(skill, type, mainCharacter);
				yield return new WaitForSeconds(0.3f);
			}
			
		}else if (skill== SkillEffect.METEOR03){
			for (int i=0;i<8;i++){
				this.generateMeteor(skill, type, mainCharacter);
				yield return new WaitForSeconds(0.3f);
			}
			
		}
	}
	
	/// <summary>
	/// Start x is drawn from -200 to 50 and end x from -50 to 200 as absolute world x, not as
	/// offsets from the character. Start y is 400 above the character, end y is level with it, and
	/// z is the character's.
	/// </summary>
	private GameObject generateMeteor(SkillEffect skill, int type, GameObject mainCharacter){
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject = instantiateEffect(type, mainCharacter);
		float start_pos_x = UnityEngine.Random.Range(-200f,50f);
		float start_pos_y = tmpVector.y + 400f;
		
		effectObject.transform.position = new Vector3(start_pos_x, start_pos_y, tmpVector.z);
		
		float end_pos_x = UnityEngine.Random.Range(-50f,200f);
		float end_pos_y = tmpVector.y;
		Vector3 endPoint = new Vector3(end_pos_x, end_pos_y,tmpVector.z);
		
		// The force is 100 times the full start-to-end vector, so a longer drop pushes harder. The
		// prefab needs a Rigidbody to receive the push.
		Vector3 targetVector = endPoint - effectObject.transform.position;
			
		
		// Gives the angle of travel. After conversion to degrees it is offset by 90, so a straight
		// drop from (0,400) to (0,0) gives atan2(-400,0) = -90 degrees, which turns into 0.
		float radian = Mathf.Atan2(end_pos_y - start_pos_y, end_pos_x-start_pos_x);
		
		effectObject.rigidbody.AddForce(targetVector * 100);
		
		effectObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (180f/Mathf.PI * radian)+90f));
		
		// Every meteor level shakes the screen once per meteor, with the default strength.
		if (skill == SkillEffect.METEOR01 || skill == SkillEffect.METEOR02){
			this.shakeScreen();
		}else{
			this.shakeScreen();
		}
		
		// Uses the same level-to-count mapping as the fireball: 1, 2 or 3 hits and kills for
		// METEOR01 to METEOR03.
		MovingSkillMotion skillMotion = effectObject.GetComponent<MovingSkillMotion>();
		if (skill == SkillEffect.METEOR01){
			skillMotion.canDamageEnemyNum = 1;
			skillMotion.canKillEnemyNum = 1;
			
		}else if (skill == SkillEffect.METEOR02){
			skillMotion.canDamageEnemyNum = 2;
			skillMotion.canKillEnemyNum = 2;
			
			
		}else if (skill == SkillEffect.METEOR03){
			skillMotion.canDamageEnemyNum = 3;
			skillMotion.canKillEnemyNum = 3;
			
		}	
		
		
		return effectObject;
	}
	
	public void waterSpecial01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateWaterSpecialEffect(SkillEffect.WATER01, EFFECTTYPE_WATER, mainCharacter));
	}

	public void waterSpecial02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateWaterSpecialEffect(SkillEffect.WATER02, EFFECTTYPE_WATER, mainCharacter));
	}

	public void waterSpecial03Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateWaterSpecialEffect(SkillEffect.WATER03, EFFECTTYPE_WATER, mainCharacter));
	}
	
	
	/// <summary>
	/// Spawns one water shot 30 right, 70 up and 10 lower in z than the character, with hit and
	/// kill counts equal to its level. Unlike the fireball, it does not shake the screen.
	/// </summary>
	IEnumerator instantiateWaterSpecialEffect(SkillEffect skill, int type, GameObject mainCharacter){
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject1 = instantiateEffect(type, mainCharacter);
		tmpVector.x += 30f;
		tmpVector.y += 70f;
		tmpVector.z -= 10f;
		effectObject1.transform.position = tmpVector;
		
		MovingSkillMotion skillMotion = effectObject1.GetComponent<MovingSkillMotion>();
		if (skill == SkillEffect.WATER01){
			skillMotion.canDamageEnemyNum = 1;
			skillMotion.canKillEnemyNum = 1;
			
			
		}else if (skill == SkillEffect.WATER02){
			skillMotion.canDamageEnemyNum = 2;
			skillMotion.canKillEnemyNum = 2;
			
			
		}else if (skill == SkillEffect.WATER03){
			skillMotion.canDamageEnemyNum = 3;
			skillMotion.canKillEnemyNum = 3;
			
		}	
		
		yield return new WaitForSeconds(0.5f);
		
		
	}
	
	/// <summary>
	/// The multi-water levels skip animateCharacter.
	/// </summary>
	public void waterMulti01Effect(GameObject mainCharacter){
		StartCoroutine(instantiateWaterMultiSpecialEffect(SkillEffect.WATER_MULTI01, EFFECTTYPE_WATER, mainCharacter));
	}

	public void waterMulti02Effect(GameObject mainCharacter){
		StartCoroutine(instantiateWaterMultiSpecialEffect(SkillEffect.WATER_MULTI02, EFFECTTYPE_WATER, mainCharacter));
	}

	public void waterMulti03Effect(GameObject mainCharacter){
		StartCoroutine(instantiateWaterMultiSpecialEffect(SkillEffect.WATER_MULTI03, EFFECTTYPE_WATER, mainCharacter));
	}
	
	/// <summary>
	/// Stacks water effects at one point 30 right, 70 up and 10 lower in z, shaking the screen with
	/// each one. WATER_MULTI01 spawns 2, WATER_MULTI02 spawns 4, and WATER_MULTI03 spawns 4 (the
	/// first, third, fourth and fifth), with 0.5 s between waves. MovingSkillMotion counts are left
	/// as the prefab has them.
	/// </summary>
	IEnumerator instantiateWaterMultiSpecialEffect(SkillEffect skill, int type, GameObject mainCharacter){
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject1 = instantiateEffect(type, mainCharacter);
		tmpVector.x += 30f;
		tmpVector.y += 70f;
		tmpVector.z -= 10f;
		effectObject1.transform.position = tmpVector;
		this.shakeScreen();
		yield return new WaitForSeconds(0.5f);
		if (skill == SkillEffect.WATER_MULTI01 || skill == SkillEffect.WATER_MULTI02){
			GameObject effectObject2;
			effectObject2 = instantiateEffect(type, mainCharacter);
			effectObject2.transform.position = tmpVector;
			this.shakeScreen();
			yield return new WaitForSeconds(0.5f);
		}
		// For WATER_MULTI03, effects four and five appear in the same frame, so two shakeScreen
		// tweens start together.
		if (skill == SkillEffect.WATER_MULTI02 || skill == SkillEffect.WATER_MULTI03){
			GameObject effectObject3;
			effectObject3 = instantiateEffect(type, mainCharacter);
			effectObject3.transform.position = tmpVector;
			this.shakeScreen();
			yield return new WaitForSeconds(0.5f);
			GameObject effectObject4;
			effectObject4 = instantiateEffect(type, mainCharacter);
			effectObject4.transform.position = tmpVector;
			this.shakeScreen();
		}	
		if (skill == SkillEffect.WATER_MULTI03){
			GameObject effectObject5;
			effectObject5 = instantiateEffect(type, mainCharacter);
			effectObject5.transform.position = tmpVector;
			this.shakeScreen();
		}
	}
	
	//ライトニング
	
	public void lighteningSpecial01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateLighteningEffect(SkillEffect.LIGHTENING01, EFFECTTYPE_LIGHTENING, mainCharacter));
	}
	public void lighteningSpecial02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateLighteningEffect(SkillEffect.LIGHTENING02, EFFECTTYPE_LIGHTENING, mainCharacter));
	}
	public void lighteningSpecial03Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateLighteningEffect(SkillEffect.LIGHTENING03, EFFECTTYPE_LIGHTENING, mainCharacter));
	}
	
	/// <summary>
	/// Uses the same row as the explosion, starting 100 right and 30 below. LIGHTENING01 spawns 1
	/// bolt, LIGHTENING02 spawns 2 (x+100, x+170), and LIGHTENING03 spawns 4 (x+100, x+170, x+240,
	/// x+310), 0.5 s apart. Every bolt except the fourth shakes the screen.
	/// </summary>
	IEnumerator instantiateLighteningEffect(SkillEffect skill, int type, GameObject mainCharacter){
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject = instantiateEffect(type, mainCharacter);
		tmpVector.x += 100f;
		tmpVector.y -= 30f;
		effectObject.transform.position = tmpVector;
		this.shakeScreen();
		yield return new WaitForSeconds(0.5f);
		if (skill >= SkillEffect.LIGHTENING02){
			GameObject effectObject2;
			effectObject2 = instantiateEffect(type, mainCharacter);
			tmpVector.x += 70f;
			effectObject2.transform.position = tmpVector;
			this.shakeScreen();
			yield return new WaitForSeconds(0.5f);
			
		}
		if (skill >= SkillEffect.LIGHTENING03){
			GameObject effectObject3;
			effectObject3 = instantiateEffect(type, mainCharacter);
			tmpVector.x += 70f;
			effectObject3.transform.position = tmpVector;
			this.shakeScreen();
			yield return new WaitForSeconds(0.5f);
			GameObject effectObject4;
			effectObject4 = instantiateEffect(type, mainCharacter);
			tmpVector.x += 70f;
			effectObject4.transform.position = tmpVector;
			
		}
	}
	
	public void healingSpecial01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateHealingEffect(SkillEffect.HEAL01, EFFECTTYPE_HEAL, mainCharacter));
	}
	public void healingSpecial02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateHealingEffect(SkillEffect.HEAL03, EFFECTTYPE_HEAL, mainCharacter));
	}
	public void healingSpecial03Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateHealingEffect(SkillEffect.HEAL03, EFFECTTYPE_HEAL, mainCharacter));
	}
	
	/// <summary>
	/// The skill argument is not read, so every heal level plays the same way and heals by the
	/// current weapon's skill attack value.
	/// </summary>
	IEnumerator instantiateHealingEffect(SkillEffect skill, int type, GameObject mainCharacter){
		// Picks a random sound variant. Random.Range on ints excludes its upper bound, so with
		// sENum 2 and prefix Baku the name is Baku01 or Baku02, and {0:d2} pads the number to two
		// digits.
		string seSound = string.Format(this.sEPrefex+"{0:d2}", UnityEngine.Random.Range(1, sENum+1));
		SoundPool.PlaySE(seSound);
		Vector3 tmpVector = mainCharacter.transform.position;
		GameObject effectObject = instantiateEffect(type, mainCharacter);
		effectObject.transform.position = tmpVector;
		// mainCharacter needs a SamuraiWrapper, which supplies both the heal amount and the katana
		// type. The HP that changes belongs to GameData.samuraiSprite and is not read from
		// mainCharacter.
		WeaponData weapon = mainCharacter.GetComponent<SamuraiWrapper>().getWeaponData();
		int incHp = weapon.getSkillData().attack;
		CharacterStatus samuraiStatus = GameData.samuraiSprite.characterStatus;
		int nowHp = samuraiStatus.hp;
		int katanaType = mainCharacter.GetComponent<SamuraiWrapper>().getCurrentKatana();
		// Caps the result at the weapon's max HP. With a heal of 30 and a max of 100, a character
		// at 80 HP ends at 100, while one at 50 HP ends at 80.
		if (nowHp + incHp <= WeaponDataController.GetInstance().getMaxHpOnWeapon(katanaType)){
			samuraiStatus.hp = nowHp + incHp;
		}else{
			samuraiStatus.hp = WeaponDataController.GetInstance().getMaxHpOnWeapon(katanaType);
		}
		// Copies the capped HP to the weapon data and the HP text so all three agree.
		WeaponDataController.GetInstance().setInGameWeaponHp(katanaType, samuraiStatus.hp);
		GUIManager.GetGameUI().updateHpText(samuraiStatus.hp);
		// The heal is applied at once. The 3 s wait only keeps the effect visible before it is
		// destroyed.
		yield return new WaitForSeconds(3f);
		
		this.onCompleteHealth(effectObject);
		
	}
	
	/// <summary>
	/// Destroys the heal effect object passed in.
	/// </summary>
	public void onCompleteHealth(GameObject effectObject1){
		Destroy(effectObject1);
	}
	
	public void paralyzeSpecial01Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateParalyzeEffect(SkillEffect.PARALYZE01, EFFECTTYPE_PARALYZE, mainCharacter));
	}
	
	public void paralyzeSpecial02Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateParalyzeEffect(SkillEffect.PARALYZE02, EFFECTTYPE_PARALYZE, mainCharacter));
	}
	
	public void paralyzeSpecial03Effect(GameObject mainCharacter){
		this.animateCharacter();
		StartCoroutine(instantiateParalyzeEffect(SkillEffect.PARALYZE03, EFFECTTYPE_PARALYZE, mainCharacter));
	}
	
	/// <summary>
	/// Puts one effect on each enemy present at the time of the cast, 10 lower in z than that
	/// enemy. It then sets the controller's paralysis time (2 s, 3 s, or 4 s for any level other
	/// than PARALYZE01 and PARALYZE02) before calling paralyzeAllEnemies. With no enemies, no
	/// effects spawn, but the controller calls still run.
	/// </summary>
	IEnumerator instantiateParalyzeEffect(SkillEffect skill, int type, GameObject mainCharacter){
		string seSound = string.Format(this.sEPrefex+"{0:d2}", UnityEngine.Random.Range(1, sENum+1));
		SoundPool.PlaySE(seSound);
		Vector3 tmpVector = mainCharacter.transform.position;
		List<GameObject> effectList = new List<GameObject>();
		
		CharacterWrapperAbstract[] enemyArray = EnemyContainerController.GetInstance().getEnemies();
		foreach (CharacterWrapperAbstract enemy in enemyArray){
			GameObject effectObject = instantiateEffect(type, mainCharacter);
			effectList.Add(effectObject);
			Vector3 enemyTmpVector = enemy.transform.position;
			enemyTmpVector.z-=10;
			effectObject.transform.position = enemyTmpVector;
		}
		if (skill == SkillEffect.PARALYZE01){
			EnemyContainerController.GetInstance().paralizeTime = 2f;
			EnemyContainerController.GetInstance().paralyzeAllEnemies(1f);
		}else if (skill == SkillEffect.PARALYZE02){
			EnemyContainerController.GetInstance().paralizeTime = 3f;
			EnemyContainerController.GetInstance().paralyzeAllEnemies(1f);
		}else{
			EnemyContainerController.GetInstance().paralizeTime = 4f;
			EnemyContainerController.GetInstance().paralyzeAllEnemies(1f);
		}
		// paralizeTime is read back from the controller after paralyzeAllEnemies, so the wait uses
		// whatever value the controller holds at that point.
		yield return new WaitForSeconds(EnemyContainerController.GetInstance().paralizeTime);
		
		this.onCompleteParalyze(effectList);
		
	}
	
	/// <summary>
	/// Destroys every effect in the list, then repeats the paralyzeAllEnemies(1f) call made when
	/// the paralysis began.
	/// </summary>
	public void onCompleteParalyze(List<GameObject> effectList){
		foreach (GameObject prefab in effectList){
			Destroy(prefab);
		}
		EnemyContainerController.GetInstance().paralyzeAllEnemies(1f);
	}
	
	/// <summary>
	/// Picks the sword prefab and bone offset from katana type and weapon level. Water and
	/// lightening have their own three forms, and any other type uses the fire set. Levels up to
	/// KATANA_FIRSTFORM_MAXLEVEL use form 1, levels up to KATANA_SECONDFORM_MAXLEVEL use form 2,
	/// and higher levels use form 3; a water katana above the second-form max gets
	/// WaterSwordEffect3 at (0, 75, 0).
	/// </summary>
	public void resizeWeaponEffects(int katanaType, SmoothMoves.BoneAnimation characterAnimation){
		WeaponData currentWeaponData = WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
		string prefabPath = "Prefabs/Effects/FireSwordEffect";
		Vector3 tmpVac = Vector3.zero;
		if (katanaType == WeaponCollisionController.KATANATYPE_WATER){
			if (currentWeaponData.level <= WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/WaterSwordEffect";
				tmpVac = new Vector3(0, 60, 0);
			}else if (currentWeaponData.level <= WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/WaterSwordEffect2";
				tmpVac = new Vector3(0, 60, 0);
			}else{
				prefabPath = "Prefabs/Effects/WaterSwordEffect3";
				tmpVac = new Vector3(0, 75, 0);
			}	
				
		}else if (katanaType == WeaponCollisionController.KATANATYPE_LIGHTENING){
			if (currentWeaponData.level <= WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/LighteningSwordEffect";
				tmpVac = new Vector3(0, 60, 0);
			}else if (currentWeaponData.level <= WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/LighteningSwordEffect2";
				tmpVac = new Vector3(0, 70, 0);
			}else{
				prefabPath = "Prefabs/Effects/LighteningSwordEffect3";
				tmpVac = new Vector3(10, 90, 0);
			}	
			
		}else{
			if (currentWeaponData.level <= WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/FireSwordEffect";
				tmpVac = new Vector3(0, 60, 0);
			}else if (currentWeaponData.level <= WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL){
				prefabPath = "Prefabs/Effects/FireSwordEffect2";
				tmpVac = new Vector3(0, 70, 0);
			}else{
				prefabPath = "Prefabs/Effects/FireSwordEffect3";
				tmpVac = new Vector3(0, 95, 0);
			}	
			
		}

		GameObject effectsPrefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath(prefabPath);
		GameObject effectInstance = Instantiate(effectsPrefab) as GameObject;
		Transform weaponBoneTrans = characterAnimation.GetBoneTransform("weapon");
		
		// Removes the old sword effects first: every ParticleSystem on or under the weapon bone
		// has its whole GameObject destroyed. The new instance is not yet parented at this point,
		// so the search cannot pick it up.
		ParticleSystem[] effects = weaponBoneTrans.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem effect in effects){
			Destroy(effect.gameObject);
		}	
		
		
		effectInstance.transform.parent = weaponBoneTrans.transform;
		effectInstance.transform.localPosition = tmpVac;
		// The same 182.1 degree z rotation applies to every form.
		effectInstance.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 182.1f));
	}
	
	/// <summary>
	/// multiply scales both shake amounts. The camera moves by up to 1 unit per axis times
	/// multiply, and the background by 0.05 times multiply, each for 0.3 s. Every caller in this
	/// class uses the default of 1.
	/// </summary>
	public void shakeScreen(float multiply=1f){
		iTween.ShakePosition(Camera.main.gameObject,new Vector3(1f*multiply, 1f*multiply, 0f), 0.3f);
		RotateSkyBox.enable = false;
		// The skybox rotation stays off until the background tween completes. iTween calls
		// onCompleteShake by name on this object, so renaming that method stops the reset. When
		// shakes overlap, each one re-enables the skybox as its own tween ends.
		iTween.ShakePosition(BackgroundController.GetInstance().gameObject, iTween.Hash("amount", new Vector3(0.05f*multiply, 0.05f*multiply, 0f),"islocal", false,"time",0.3f, "oncompletetarget", this.gameObject,"oncomplete", "onCompleteShake"));
	}
	
	/// <summary>
	/// Called through iTween's oncomplete, so it runs once per shake.
	/// </summary>
	private void onCompleteShake(){
		RotateSkyBox.enable = true;
		this.checkBgPosition();
	}
	
	private void checkBgPosition(){
		// Sets the background and camera back to fixed home positions after a shake. The camera is
		// reset on the background tween's signal, since the camera's own 0.3 s tween has no
		// callback. The exact float compares only skip a write when a position already matches.
		if (BackgroundController.GetInstance().gameObject.transform.localPosition.x != -475.352f || 
			BackgroundController.GetInstance().gameObject.transform.localPosition.y != -568.0799f || 
			BackgroundController.GetInstance().gameObject.transform.localPosition.z != -799.067f ){
			BackgroundController.GetInstance().gameObject.transform.localPosition = new Vector3(-475.352f,-568.0799f,-799.067f);
		}
		if (Camera.main.transform.position.x != 0f ||
			Camera.main.transform.position.y != 0f ||
			Camera.main.transform.position.z != -500f ){
			Camera.main.transform.position = new Vector3(0f, 0f, -500f);
		}
	}
	
	//エフェクトをインスタンスしてなんやかしやする・・
	private GameObject instantiateEffect(int effectType, GameObject mainCharacter){
		// The first use of a type copies its prefab from the array into the cache, and an
		// effectType with no array element throws IndexOutOfRangeException. Instances are not
		// parented or positioned here, so each caller places them, and mainCharacter is not read.
		if (!effectPrefabDictionary.ContainsKey(effectType)){
			effectPrefabDictionary.Add(effectType, spSkillEffectPrefabArray[effectType]);
		}
		GameObject effectObject = Instantiate(effectPrefabDictionary[effectType]) as GameObject;
		
		return effectObject;
	}
	
	/// <summary>
	/// Plays the cast animation on GameData.samuraiSprite, not on the mainCharacter passed to the
	/// effect methods, and queues idle to follow it. Does nothing when no samurai sprite is set.
	/// </summary>
	private void animateCharacter(){
		if (GameData.samuraiSprite !=null){
			GameData.samuraiSprite.characterAnimation.CrossFade("attackmagic");
			GameData.samuraiSprite.characterAnimation.CrossFadeQueued("idle");
		}
	}
}
