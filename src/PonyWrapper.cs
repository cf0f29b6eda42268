/*
 * Runs a basic enemy whose random-timed attacks are skipped while all enemies are paused, and
 * whose death plays a "dead" clip before removal. dead() only stops behaviour and queues that
 * clip. The clip's head-bone trigger then destroys the object and spawns the blood screen effect.
 */
using UnityEngine;

public class PonyWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface {

    private float ATTACK_INTERVAL = 1f;
    private float cumulativeTime;
    private bool stoppedForDead;

    // Update is called once per frame
    private void Update () {
        base.Update();

        // Once dead, attack and movement stop while the death clip plays.
        if (!stoppedForDead) {
            attack();
            move();
        }
    }
		
    public override void dead ()
    {
        stoppedForDead = true;

        // Stopping every clip first leaves nothing ahead of "dead" in the queue.
        characterAnimation.Stop();
        characterAnimation.CrossFadeQueued("dead");
    }

    protected override void userTriggeredAction(SmoothMoves.UserTriggerEvent triggerEvent)
    {
        base.userTriggeredAction(triggerEvent);

        if (triggerEvent.animationName == "dead" && triggerEvent.boneName == "head") {
            Destroy(this.gameObject);
            GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
            Instantiate(prefab);
        }
    }

    #region implemented abstract members of EnemyInterface

    public EnemyType.Type getEnemyType ()
    {
        return EnemyType.Type.NORMAL;
    }

    #endregion

    void attack () {
        if (cumulativeTime >= ATTACK_INTERVAL) {
            // Pausing suppresses only the animation. The timer still resets, so a paused pony
            // skips that attack rather than firing it on resume.
            if (!EnemyContainerController.GetInstance().isPauseAllEnemies) {
                this.characterAnimation.CrossFade("attack");
                this.characterAnimation.CrossFadeQueued("idle");
            }
            ATTACK_INTERVAL = Random.Range(0.5f, 2f);
            cumulativeTime = 0f;
        }
        cumulativeTime += Time.deltaTime;
    }
}
