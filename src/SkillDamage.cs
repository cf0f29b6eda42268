/*
 * Applies a skill's damage to each enemy its trigger touches, using the player's current skill
 * attack and element against the enemy's element. Start plays a random hit sound once. Each kill
 * can play a second sound, credits the kill and money, and raises the combo count kept in GameData
 * and shown in the game UI. killedNum and damagedNum let callers read how many enemies were hit
 * and killed.
 */
using UnityEngine;

public class SkillDamage : MonoBehaviour {
    public bool seOnDestroy = false;
    private int killedNum = 0; // Enemies killed in this skill.
    private int damagedNum = 0; // Enemies damamged in this skill.
    
    public int sENum = 2;
    public string sEPrefex = "Baku";
    
    public int sEOnDestroyNum = 2;
    public string sEOnDestroyPrefex = "Baku";
    
	public void Start () {
        // With prefix "Baku" and sENum 2, Random.Range(1, 3) picks 1 or 2, giving "Baku01" or
        // "Baku02"; the integer upper bound is exclusive, hence the +1.
        string sEName = string.Format(sEPrefex + "{0:d2}", UnityEngine.Random.Range(1, sENum + 1));
        SoundPool.PlaySE (sEName);
	}
    
    public void OnTriggerEnter (Collider other) {
        CharacterStatus enemy = other.collider.GetComponent<CharacterStatus>();
        // Colliders without a CharacterStatus are ignored, as is every hit while there is no
        // player sprite.
        if (enemy != null && GameData.samuraiSprite != null) {
            SkillData skillData = GameData.samuraiSprite.getSkillData();
            // The skill's attack is adjusted by the enemy's element against the player's current
            // element, then cut to an int.
            int dmg = (int)CharacterWrapperAbstract.getElementalDmg(enemy.attr, GameData.samuraiSprite.getCurrentAttr(), skillData.attack);
            enemy.hp -= dmg;
            
            displayDmgEffect(other);
            
            // Counts each trigger entry, so an enemy that enters twice is counted twice.
            damagedNum++;
            
            // Destory enemies.
            if (enemy.hp <= 0) {
                if (seOnDestroy) {
                    string sEName = string.Format(sEOnDestroyPrefex + "{0:d2}", UnityEngine.Random.Range(1, sEOnDestroyNum + 1));
                    SoundPool.PlaySE (sEName);
                }
                // hp can fall below zero here; the kill is credited once, on the hit that crosses
                // zero.
                enemy.character.dead();
                enemy.character.incrementKill();
                enemy.character.incrementMoney(enemy);
                // The combo count lives in GameData; this class only raises it.
                GameData.comboNum++;
                GUIManager.GetGameUI().displayCombo(true);
                GUIManager.GetGameUI().updateCombo(GameData.comboNum);
                
                killedNum++;
            }
        }
    }
    
    private void displayDmgEffect(Collider other){
        // The effect goes at the point on the enemy's bounds nearest this skill object.
        Vector3 collisionPointWorldPos = other.collider.ClosestPointOnBounds(transform.position);
        CharacterWrapperAbstract.positionDamageEffect(collisionPointWorldPos, 10f);
    }
    
    public int getKilledNum()
    {
        return killedNum;
    }
    
    public int getDamagedNum()
    {
        return damagedNum;
    }
}
