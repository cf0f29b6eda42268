/*
 * Controls the player samurai. It equips the katana saved in game data, applies that weapon's
 * speed, attack, hit points and textures, and cycles among owned katanas on request. An animation
 * trigger delegate resizes the weapon's box collider when the weapon bone fires, and it toggles
 * the body collider on Body events to give invulnerability during moves. Skills are cast from the
 * current weapon's skill data once the SP gauge covers the cost, after which the gauge empties.
 * Death destroys the samurai and calls gameOverDelegate.
 */
using UnityEngine;

public class SamuraiWrapper : CharacterWrapperAbstract {
    public const int SAMURAI_DEFAULT_HP = 1;
		
    /// <summary>
    /// Matches WeaponCollisionController's constants: 0 is fire, 1 is water and 2 is lightening.
    /// </summary>
    private int katanaType;
    private WeaponData currentWeaponData;
    public GameOverDelegate gameOverDelegate;
    /// <summary>
    /// Tracks the body collider: 0 means it is enabled, and 1 means a Body trigger has disabled it.
    /// </summary>
    private int mutekiFlag;
    private GameObject swordEffectObject;

    public delegate void GameOverDelegate();

    public void Start () {
        base.Start();
        // Registered in Start, so weapon and Body triggers reach weaponResizeDelegate from the
        // first clip on.
        characterAnimation.RegisterUserTriggerDelegate(new SmoothMoves.UserTriggerDelegate(weaponResizeDelegate));
        GameData.GetInstance().skillDataList.initIdArrayPosHash();
        this.katanaType = GameData.GetInstance().getEquippedWeapon();
        this.setKatana();
        // setKatana already set hp from the same call, so this reads the same value again.
        characterStatus.hp = WeaponDataController.GetInstance().loadInGameWeaponHp(katanaType);
    }
		
    public void Update () {
        base.Update();

        //デバッグ用
        if (Input.GetKeyDown(KeyCode.A)) {
            changeWeapon();
        }

        // Each frame, the samurai's world y is stored in the static SHADOW_YPOS on the base class.
        CharacterWrapperAbstract.SHADOW_YPOS = transform.position.y;
    }

    public override void dead () {
        Destroy(this.gameObject);
        GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
        Instantiate(prefab);
        // gameOverDelegate must be assigned before death, because invoking a null delegate throws.
        // Unity defers Destroy to the end of the frame, so this call still runs.
        this.gameOverDelegate();
    }

    public void setKatana() {
        if (swordEffectObject != null) {
            Destroy(swordEffectObject);
        }
        // Textures swap only when replacement entries exist. getKatanaTextureByLevel reads indexes
        // 0 to 8.
        if (this.textureSearchReplaceList.Count > 0) {
            this.getKatanaTextureByLevel(this.katanaType);
        }
        this.currentWeaponData = WeaponDataController.GetInstance().getCurrentWeaponData(this.katanaType);
        // Attack clips play at the weapon's speed, so a speed of 1.5 plays them 50% faster.
        this.characterAnimation.animation["attackdown"].speed = currentWeaponData.speed;
        this.characterAnimation.animation["attackup"].speed = currentWeaponData.speed;
        this.characterStatus.setAttack(currentWeaponData.attack);
        // Equipping a katana, including re-equipping the same one, resets hp to the weapon's
        // in-game value and shows it in the UI.
        this.characterStatus.hp = WeaponDataController.GetInstance().loadInGameWeaponHp(this.katanaType);
        GUIManager.GetGameUI().updateHpText(characterStatus.hp);
        SkillEffectController.GetInstance().resizeWeaponEffects(this.katanaType, this.characterAnimation);
    }
		
    private void getKatanaTextureByLevel(int katanaType) {
        WeaponData currentWeaponData = WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);

        // Index is type block plus level band. Fire uses 0-2, lightening 3-5 and water 6-8, each
        // ordered by level below 5, below 15, then 15 and up. For example, water at level 7 uses
        // entry 7.
        if (currentWeaponData.level < WeaponCollisionController.KATANA_FIRSTFORM_MAXLEVEL) { //0-4
            switch (katanaType) {
            case WeaponCollisionController.KATANATYPE_FIRE :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[0]);
                break;
            case WeaponCollisionController.KATANATYPE_LIGHTENING :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[3]);
                break;
            case WeaponCollisionController.KATANATYPE_WATER :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[6]);
                break;
            }
        }
        else if (currentWeaponData.level < WeaponCollisionController.KATANA_SECONDFORM_MAXLEVEL) { //5-14
            switch (katanaType) {
            case WeaponCollisionController.KATANATYPE_FIRE :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[1]);
                break;
            case WeaponCollisionController.KATANATYPE_LIGHTENING :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[4]);
                break;
            case WeaponCollisionController.KATANATYPE_WATER :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[7]);
                break;
            }
        }
        else {
            switch (katanaType) {
            case WeaponCollisionController.KATANATYPE_FIRE :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[2]);
                break;
            case WeaponCollisionController.KATANATYPE_LIGHTENING :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[5]);
                break;
            case WeaponCollisionController.KATANATYPE_WATER :
                this.characterAnimation.ReplaceBoneTexture("weapon", this.textureSearchReplaceList[8]);
                break;
            }
        }
    }

    private void weaponResizeDelegate(SmoothMoves.UserTriggerEvent triggerEvent) {
        // This runs only for a katana type above -1. The collider is resized to the current level
        // before it is enabled.
        if (triggerEvent.boneName == "weapon" && this.katanaType > -1) {
            Transform katanaBone = characterAnimation.GetBoneTransform("weapon");
            BoxCollider weaponCollider = katanaBone.GetComponent<BoxCollider>();
            WeaponCollisionController.setCollisionSize(this.katanaType, weaponCollider);
            if (weaponCollider.enabled == false) {
                weaponCollider.enabled = true;
            }
        }

        // Each Body trigger outside idle and defend flips the body collider. The first disables it
        // and the next re-enables it, so a clip firing Body twice leaves the samurai untouchable
        // between those frames.
        if (triggerEvent.boneName == "Body" && triggerEvent.animationName != "idle" && triggerEvent.animationName != "defend") {
            if (mutekiFlag == 0) {
                this.characterStatus.collider.enabled = false;
                mutekiFlag ++;
            }
            else {
                this.characterStatus.collider.enabled = true;
                mutekiFlag --;
            }
        }
    }

    // 剣操作
    public void changeWeapon () {
        // Switching happens only from the idle or defend clip.
        if (!characterAnimation.IsPlaying("idle") && !characterAnimation.IsPlaying("defend")) {
            return;
        }

        SoundPool.PlaySE("Change1");

        int initialKatanType = this.katanaType;
        // Walks the other types after the current one, wrapping with the modulo. With 3 types and
        // katana 1, n runs 2 then 3, giving candidates 2 then 0. The first owned candidate is
        // equipped and saved; if none is owned, the current katana stays.
        for (int i = this.katanaType + this.textureSearchReplaceCount, n = this.katanaType + 1; n < i; n ++) {
            int candidateKatanaType = n % this.textureSearchReplaceCount;
            bool hasWeapon = WeaponDataController.GetInstance().hasWeapon(candidateKatanaType);
            if (!hasWeapon) {
                continue;
            }

            initialKatanType = candidateKatanaType;
            GameData.GetInstance().setEquippedWeapon(initialKatanType);
            break;
        }
        this.katanaType = initialKatanType;
        // setKatana runs even when nothing changed, so stats and hp are reapplied.
        this.setKatana();
    }

    public WeaponData getWeaponData() {
        return this.currentWeaponData;
    }

    public int getCurrentKatana() {
        return this.katanaType;
    }
		
    public SkillData getSkillData() {
        return this.currentWeaponData.getSkillData();
    }
		
    public void activateSkill() {
        SkillData skillData = getSkillData();
        Debug.Log("activateSkill: " + GameData.spGauge + ", " + skillData.activationCost);
        // The gauge is truncated to int before comparing, so 9.9 against a cost of 10 returns
        // without casting.
        if ((int)GameData.spGauge < skillData.activationCost) {
            return;
        }

        // Activeスキル発動処理
        Debug.Log("skill: " + skillData.id + ", KatanaType: " + katanaType);
        // Ids 1-24 choose effects, and ids 10-15 each fire two effects. Any other id falls back to
        // explosion01.
        switch (skillData.id) {
        case 1 :
            SkillEffectController.GetInstance().explosion01Explodsion(this.gameObject);
            break;
        case 2 :
            SkillEffectController.GetInstance().explosion02Explodsion(this.gameObject);
            break;
        case 3 :
            SkillEffectController.GetInstance().explosion03Explodsion(this.gameObject);
            break;
        case 4 :
            SkillEffectController.GetInstance().fireBall01Effect(this.gameObject);
            break;
        case 5 :
            SkillEffectController.GetInstance().fireBall02Effect(this.gameObject);
            break;
        case 6 :
            SkillEffectController.GetInstance().fireBall03Effect(this.gameObject, false);
            break;
        case 7 :
            SkillEffectController.GetInstance().waterSpecial01Effect(this.gameObject);
            break;
        case 8 :
            SkillEffectController.GetInstance().waterSpecial02Effect(this.gameObject);
            break;
        case 9 :
            SkillEffectController.GetInstance().waterSpecial03Effect(this.gameObject);
            break;
        case 10 :
            SkillEffectController.GetInstance().lighteningSpecial01Effect(this.gameObject);
            SkillEffectController.GetInstance().paralyzeSpecial01Effect(this.gameObject);
            break;
        case 11 :
            SkillEffectController.GetInstance().lighteningSpecial02Effect(this.gameObject);
            SkillEffectController.GetInstance().paralyzeSpecial02Effect(this.gameObject);
            break;
        case 12 :
            SkillEffectController.GetInstance().lighteningSpecial03Effect(this.gameObject);
            SkillEffectController.GetInstance().paralyzeSpecial03Effect(this.gameObject);
            break;
        case 13 :
            SkillEffectController.GetInstance().waterMulti01Effect(this.gameObject);
            SkillEffectController.GetInstance().healingSpecial01Effect(this.gameObject);
            break;
        case 14 :
            SkillEffectController.GetInstance().waterMulti02Effect(this.gameObject);
            SkillEffectController.GetInstance().healingSpecial02Effect(this.gameObject);
            break;
        case 15 :
            SkillEffectController.GetInstance().waterMulti03Effect(this.gameObject);
            SkillEffectController.GetInstance().healingSpecial03Effect(this.gameObject);
            break;
        case 16 :
            SkillEffectController.GetInstance().meteor01Effect(this.gameObject);
            break;
        case 17 :
            SkillEffectController.GetInstance().meteor02Effect(this.gameObject);
            break;
        case 18 :
            SkillEffectController.GetInstance().meteor03Effect(this.gameObject);
            break;
        case 19 :
            SkillEffectController.GetInstance().healingSpecial01Effect(this.gameObject);
            break;
        case 20 :
            SkillEffectController.GetInstance().healingSpecial02Effect(this.gameObject);
            break;
        case 21 :
            SkillEffectController.GetInstance().healingSpecial03Effect(this.gameObject);
            break;
        case 22 :
            SkillEffectController.GetInstance().paralyzeSpecial01Effect(this.gameObject);
            break;
        case 23 :
            SkillEffectController.GetInstance().paralyzeSpecial02Effect(this.gameObject);
            break;
        case 24 :
            SkillEffectController.GetInstance().paralyzeSpecial03Effect(this.gameObject);
            break;
        default :
            SkillEffectController.GetInstance().explosion01Explodsion(this.gameObject);
            break;
        }

        // 陣を出現させる
        GameObject magicRunePrefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/MgicRuneEffect");
        GameObject magicRuneEffect = Instantiate(magicRunePrefab) as GameObject;
        // The rune circle is parented to the samurai at (0, 70, 10), so it moves with it.
        magicRuneEffect.transform.parent = this.transform;
        magicRuneEffect.transform.localPosition = new Vector3(0f, 70f, 10f);

        // SkillGauge初期化
        GameData.spGauge = 0;
    }

    // type取得
    public WeaponData.AttrType getCurrentAttr() {
        // Fire and water map directly. Any other katana value, including 2, maps to LIGHTENING.
        int type = getCurrentKatana();
        switch (type) {
        case WeaponCollisionController.KATANATYPE_FIRE :
            return WeaponData.AttrType.FIRE;
        case WeaponCollisionController.KATANATYPE_WATER :
            return WeaponData.AttrType.WATER;
        default :
            return WeaponData.AttrType.LIGHTENING;
        }
    }
}
