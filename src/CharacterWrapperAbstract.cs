using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the hero and every enemy: its bone animation and numbers, walking, blows between the
/// hero's sword and the enemies' weapons, kills, money and elemental damage.
/// A weapon is the BoxCollider on the "weapon" bone; it is on only while an attack clip plays.
/// </summary>
public abstract class CharacterWrapperAbstract : MonoBehaviour, CharacterInterface {

	// Elements of CharacterStatus.attr.
	public const int ATTR_NONE = 0;
	public const int ATTR_FIRE = 1;
	public const int ATTR_WATER = 2;
	public const int ATTR_LIGHTENING = 3;

	// The clips during which a weapon can hit.
	private static readonly string[] ATTACK_CLIPS = { "attack", "attack2", "attack3", "attackup", "attackdown" };

	// The hero's world y, written by the hero every frame.
	public static float SHADOW_YPOS;

	public SmoothMoves.BoneAnimation characterAnimation;
	public CharacterStatus characterStatus;
	// The hero's sword textures, three level forms for each weapon type.
	public List<SmoothMoves.TextureSearchReplace> textureSearchReplaceList = new List<SmoothMoves.TextureSearchReplace>();
	// The number of weapon types.
	public int textureSearchReplaceCount = 3;

	private BoxCollider weaponCollider;
	private int killNum;

	private void Awake () {
		Transform weaponBone = characterAnimation.GetBoneTransform("weapon");
		if (weaponBone != null) {
			weaponCollider = weaponBone.GetComponent<BoxCollider>();
		}
	}

	public void Start () {
		characterAnimation.RegisterUserTriggerDelegate(new SmoothMoves.UserTriggerDelegate(userTriggeredAction));
	}

	public void Update () {
		// A swing hits each body once: the weapon is off again as soon as the attack clip ends.
		if (weaponCollider != null && !isAttacking()) {
			weaponCollider.enabled = false;
		}
	}

	public abstract void dead ();

	/// <summary>
	/// Every user trigger of the animation comes here. A "weapon" trigger during an attack switches
	/// the weapon on.
	/// </summary>
	protected virtual void userTriggeredAction(SmoothMoves.UserTriggerEvent triggerEvent) {
		if (triggerEvent.boneName == "weapon" && weaponCollider != null && isAttacking()) {
			weaponCollider.enabled = true;
		}
	}

	private bool isAttacking () {
		foreach (string clip in ATTACK_CLIPS) {
			if (characterAnimation.IsPlaying(clip)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Walks left at the status speed, not while the enemies are paralysed. An enemy that leaves the
	/// screen on the left alive is removed and counted as missed.
	/// </summary>
	public void move () {
		if (EnemyContainerController.GetInstance().isPauseAllEnemies) {
			return;
		}
		transform.position = transform.position + Vector3.left * characterStatus.speed * GameData.speed * Time.deltaTime;

		if (Camera.mainCamera.WorldToViewportPoint(transform.position).x < -0.1f) {
			GameData.missedCount++;
			Destroy(gameObject);
		}
	}

	public void setAttribute (int attr) {
		characterStatus.attr = attr;
	}

	/// <summary>
	/// A collider started to touch this character's body. The hero's sword hurts an enemy, an
	/// enemy's weapon hurts the hero; bodies touching do nothing, and skills (no character above
	/// them) do their own damage in SkillDamage.
	/// </summary>
	public void hitBy (Collider other) {
		CharacterWrapperAbstract attacker = null;
		for (Transform t = other.transform; t != null && attacker == null; t = t.parent) {
			attacker = t.GetComponent<CharacterWrapperAbstract>();
		}
		if (attacker == null || attacker == this || other != attacker.weaponCollider) {
			return;
		}

		if (attacker == GameData.samuraiSprite) {
			hitBySword(GameData.samuraiSprite);
		}
		else if (this == GameData.samuraiSprite) {
			hitByEnemy(attacker);
		}
	}

	private void hitBySword (SamuraiWrapper samurai) {
		// At 0 hp or below the enemy is already dying.
		if (characterStatus.hp <= 0) {
			return;
		}
		characterStatus.hp -= (int)getElementalDmg(characterStatus.attr, samurai.getCurrentAttr(), samurai.characterStatus.attack);
		positionDamageEffect(characterStatus.collider.ClosestPointOnBounds(samurai.weaponCollider.transform.position), 10f);

		if (characterStatus.hp <= 0) {
			dead();
			incrementKill();
			incrementMoney(characterStatus);
			GameData.comboNum++;
			if (GameData.comboNum > GameData.maxCombo) {
				GameData.maxCombo = GameData.comboNum;
			}
			GameData.spGauge += 1f;
			GUIManager.GetGameUI().displayCombo(true);
			GUIManager.GetGameUI().updateCombo(GameData.comboNum);
		}
	}

	private void hitByEnemy (CharacterWrapperAbstract enemy) {
		// Defending takes no damage, and a dead hero none either.
		if (characterStatus.hp <= 0 || characterAnimation.IsPlaying("defend")) {
			return;
		}
		int dmg = enemy.characterStatus.attack;
		characterStatus.hp = WeaponDataController.GetInstance().damaageInGameWeaponHp(dmg);
		GUIManager.GetGameUI().updateHpText(characterStatus.hp);
		GameData.cumulativeDmg += dmg;
		positionDamageEffect(characterStatus.collider.ClosestPointOnBounds(enemy.weaponCollider.transform.position), 10f);

		// Being hit ends the combo.
		GameData.comboNum = 0;
		GUIManager.GetGameUI().displayCombo(false);

		if (characterStatus.hp <= 0) {
			dead();
		}
	}

	/// <summary>
	/// Damage of an attack of the hero's element on an enemy's. Water beats fire, lightning beats
	/// water and fire beats lightning: the winner does double, the loser half. An enemy with no
	/// element, or any other pair, takes the plain attack.
	/// </summary>
	public static float getElementalDmg (int enemyAttr, WeaponData.AttrType samuraiAttr, int attack) {
		// The hero's types count from 0 (FIRE), the enemies' elements from 1 (fire).
		int heroAttr = (int)samuraiAttr + 1;
		if (enemyAttr == ATTR_NONE || enemyAttr == heroAttr) {
			return attack;
		}
		if ((heroAttr == ATTR_WATER && enemyAttr == ATTR_FIRE)
			|| (heroAttr == ATTR_LIGHTENING && enemyAttr == ATTR_WATER)
			|| (heroAttr == ATTR_FIRE && enemyAttr == ATTR_LIGHTENING)) {
			return attack * 2f;
		}
		if ((enemyAttr == ATTR_WATER && heroAttr == ATTR_FIRE)
			|| (enemyAttr == ATTR_LIGHTENING && heroAttr == ATTR_WATER)
			|| (enemyAttr == ATTR_FIRE && heroAttr == ATTR_LIGHTENING)) {
			return attack / 2f;
		}
		return attack;
	}

	/// <summary>
	/// A blood splash where a blow landed, zOffset nearer the camera.
	/// </summary>
	public static void positionDamageEffect (Vector3 position, float zOffset) {
		GameObject effect = BloodScreenEffect.instantiateBloodEffect();
		position.z -= zOffset;
		effect.transform.position = position;
	}

	/// <summary>
	/// Counts this enemy's death: the run's kills, the saved kills and the hero's.
	/// </summary>
	public void incrementKill () {
		GameData.totalkill++;
		GameData.GetInstance().incrementKills();
		if (GameData.samuraiSprite != null) {
			GameData.samuraiSprite.setKillNum(GameData.samuraiSprite.getKillNum() + 1);
		}
	}

	/// <summary>
	/// The enemy's bounty goes to the run's money, the saved money and the money shown.
	/// </summary>
	public void incrementMoney (CharacterStatus enemy) {
		GameData.earnedMoney += enemy.money;
		GameData.GetInstance().addMoney(enemy.money);
		GUIManager.GetGameUI().updateMoneyText(GameData.earnedMoney);
	}

	public int getKillNum () {
		return killNum;
	}

	public void setKillNum (int killNum) {
		this.killNum = killNum;
	}
}
