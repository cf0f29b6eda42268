/*
 * Drives a boss that enters along an iTween path, then from idle at random intervals either
 * summons a tougher minor enemy or dashes along a path with a hit effect and returns. Like the
 * knight, it tweens a wrapper object and keeps itself at local zero inside it. The return trip is
 * chained through iTween's oncomplete message to attack2Back2Pos, which also clears the effect
 * spawned by the attack2 animation trigger. Death marks the boss as destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class QueenWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface {

    private float TIME_TO_LIVE = 10f;
    private float ATTACK_INTERVAL = 5f;
    private float cumulativeTime;
    /// <summary>
    /// Shared by all queens and filled only while empty, so the paths are instantiated once.
    /// </summary>
    public static List<iTweenPath> pathList = new List<iTweenPath>();
    public iTweenPath[] pathsPrefabs;
    public GameObject wrapperGameObject;
    private bool stoppedForDead;
    /// <summary>
    /// Holds the effect from the latest attack2 hit, so attack2Back2Pos can destroy it.
    /// </summary>
    private GameObject attack2EffectObject;

    // EnemyPrefab
    public string[] enemyPrefabName;

    // Use this for initialization
    private void Start () {
        base.Start();
        if (QueenWrapper.pathList.Count == 0) {
            for (int i = 0; i < pathsPrefabs.Length; i++) {
                iTweenPath path = (iTweenPath)Instantiate(pathsPrefabs[i]);
                QueenWrapper.pathList.Add(path);
                path.transform.parent = BackgroundController.GetInstance().transform;
            }
        }

        this.wrapperGameObject = new GameObject("QueenWrapper");
        // The wrapper has no parent yet, so this is a world position. Unity keeps it when the
        // parent is assigned below.
        this.wrapperGameObject.transform.localPosition = new Vector3(500f, 0f, 0f);
        this.transform.parent = wrapperGameObject.transform;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        this.wrapperGameObject.transform.parent = EnemyContainerController.GetInstance().transform;
        // The entrance reuses the return move: the queen travels from (500, 0, 0) along
        // QueenAttack2_2 and then idles.
        this.attack2Back2Pos();
    }

    // Update is called once per frame
    private void Update () {
        base.Update();

        if (!stoppedForDead) {
            idle();
        }
    }

    public override void dead () {
        stoppedForDead = true;
        StageDataController.GetInstance().fightBossState = StageDataController.BossStateType.DESTROYED;
        Destroy(this.gameObject);
        GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
        Instantiate(prefab);
    }

    protected override void userTriggeredAction(SmoothMoves.UserTriggerEvent triggerEvent)
    {
        base.userTriggeredAction(triggerEvent);
        if (triggerEvent.animationName == "dead" && triggerEvent.boneName == "head") {
            Destroy(this.gameObject);
            GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
            Instantiate(prefab);
            // Returning here keeps a dying queen from also spawning an attack effect.
            return;
        }

        // While enemies are paused, the hit effect is not spawned, even though the clip may
        // already be playing.
        if (EnemyContainerController.GetInstance().isPauseAllEnemies) {
            return;
        }
        if (triggerEvent.animationName == "attack2" && triggerEvent.boneName == "weapon" && triggerEvent.frame >= 10) {
            triggeredAttack2Effect();
        }
    }

    #region implemented abstract members of EnemyInterface

    public EnemyType.Type getEnemyType ()
    {
        return EnemyType.Type.NORMAL;
    }

    #endregion

    void idle () {
        // An action starts only from the idle clip after the interval has elapsed. The next
        // interval is 2 to 5 seconds.
        if (cumulativeTime >= ATTACK_INTERVAL && this.characterAnimation.IsPlaying("idle")) {
            this.chooseAction();
            ATTACK_INTERVAL = Random.Range(2f, 5f);
            cumulativeTime = 0f;
        }
        cumulativeTime += Time.deltaTime;
    }

    void attack1 () {
        this.characterAnimation.CrossFade("attack");
        this.characterAnimation.CrossFadeQueued("idle");
        // The int ranges exclude their maximum, so enemyNum is 0 to 4 and attr is 30 to 40.
        int enemyNum = Random.Range(0, 5);
        int attr = Random.Range(30, 41);
        GameObject enemyPrefab = Resources.Load("Prefabs/Characters/" + enemyPrefabName[enemyNum]) as GameObject;
        GameObject instance = StageDataController.GetInstance().instantiateEnemy(enemyPrefab, 1.2f);
        // The summoned enemy joins the same container as other enemies, so the container's pause
        // flag reaches it.
        instance.transform.parent = EnemyContainerController.GetInstance().transform;
        StageDataController.addDifficultyOnEnemy(instance.GetComponent<CharacterWrapperAbstract>(), attr);
        instance.GetComponent<CharacterWrapperAbstract>().setAttribute(0);
    }

    void attack2Back2Pos () {
        // The effect exists only if the attack2 trigger fired. Each return clears it, and on the
        // entrance it is still null.
        if (attack2EffectObject != null) {
            Destroy(attack2EffectObject.gameObject);
        }
        string path = "QueenAttack2_2";
        this.characterAnimation.CrossFade("back2pos");
        this.characterAnimation.CrossFadeQueued("idle");
        // QueenAttack2_2 is a separate path, not a reversal. No callback follows it, which leaves
        // idle() to pick the next action.
        this.movePath(path, 1f, false);
    }

    void attack2 () {
        // A paused queen skips this dash entirely, while attack1 still runs.
        if (EnemyContainerController.GetInstance().isPauseAllEnemies) {
            return;
        }
        string path = "QueenAttack2";
        this.characterAnimation.CrossFade("attack2");
        // When this tween ends, iTween sends "attack2Back2Pos" by name to the queen's GameObject,
        // so that method name must stay as it is.
        this.movePath(path, 1f, false, "attack2Back2Pos");
    }

    void triggeredAttack2Effect () {
        // The int Random.Range(1, 2) excludes 2, so this always yields "Baku01".
        string se = string.Format("Baku{0:d2}", Random.Range(1, 2));
        SoundPool.PlaySE(se);
        //エフェクト発動
        GameObject penetrationEffect = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/QueenAttack2Effect");
        attack2EffectObject = Instantiate(penetrationEffect) as GameObject;
        attack2EffectObject.transform.parent = this.transform;
        // Parented to the queen, the effect follows her along the path at this fixed offset.
        attack2EffectObject.transform.localPosition = new Vector3(79.6f, 74.4f, -10f);
    }
		
    void attack3 () {
    }

    void chooseAction () {
        // Values 0-3 summon an enemy and 4-10 run attack2 through two branches (7 of 12). A value
        // of 11 does nothing, though the timer still resets.
        int rndNum = Random.Range(0, 12);
        if (rndNum >= 0 && rndNum <= 3) {
            this.attack1();
        }
        else if (rndNum >= 4 && rndNum <= 6) {
            this.attack2();
        }
        else if (rndNum >= 7 && rndNum <= 10) {
            this.attack2();
        }
    }

    /// <summary>
    /// Works like the knight's movePath, except islocal is false, so path points are used as world
    /// coordinates.
    /// </summary>
    void movePath (string pathName, float time, bool isReverse, string onCompleteFunc=null) {
        Vector3[] path = null;
        if (isReverse) {
            path = iTweenPath.GetPathReversed(pathName);
        }
        else {
            path = iTweenPath.GetPath(pathName);
        }

        if (onCompleteFunc == null) {
            iTween.MoveTo(this.wrapperGameObject, iTween.Hash(
                "path"         , path,
                "movetopath"   , false,
                "orienttopath" , false,
                "looktime"     , 0.5f,
                "time"         , time,
                "easetype"     , iTween.EaseType.easeInOutQuad,
                "islocal"      , false
            ));
        }
        else {
            iTween.MoveTo(this.wrapperGameObject, iTween.Hash(
                "path"         , path,
                "movetopath"   , false,
                "orienttopath" , false,
                "looktime"     , 0.5f,
                "time"         , time,
                "easetype"     , iTween.EaseType.easeInOutQuad,
                "oncompletetarget" , this.gameObject,
                "oncomplete"   , onCompleteFunc,
                "islocal"      , false
            ));
        }
    }
}
