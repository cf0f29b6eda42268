/*
 * Runs a basic enemy that calls the base class's move each frame and attacks on a randomised
 * timer. On death it is destroyed and a blood screen effect is spawned.
 */
using UnityEngine;

public class OniWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface {

    private float cumulativeTime;
    private float ATTACK_INTERVAL = 1f;

    // Update is called once per frame
    private void Update () {
        base.Update();

        this.attack();
        this.move();
    }

    public override void dead () {
        Destroy(this.gameObject);
        GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
        Instantiate(prefab);
    }

    #region implemented abstract members of EnemyInterface

    public EnemyType.Type getEnemyType ()
    {
        return EnemyType.Type.NORMAL;
    }

    #endregion

    void attack () {
        // The interval starts at 1 second and is re-rolled to 0.5 to 2 seconds after each attack.
        // The timer restarts from zero, and the queued idle clip follows the attack.
        if (cumulativeTime >= ATTACK_INTERVAL) {
            this.characterAnimation.CrossFade("attack");
            this.characterAnimation.CrossFadeQueued("idle");
            ATTACK_INTERVAL = Random.Range(0.5f, 2f);
            cumulativeTime = 0f;
        }
        cumulativeTime += Time.deltaTime;
    }
}
