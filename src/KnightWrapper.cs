/*
 * Drives a boss enemy that waits in its idle clip and then, at random intervals, charges along a
 * named iTween path or spawns a butterfly prefab. Start creates the shared path objects once and
 * nests the knight at local zero under a new wrapper object, so iTween moves the wrapper while
 * animation plays on the child. Animation user triggers carry the rest of the control flow: late
 * frames of the two charge clips send the knight back along a reversed path. Death marks the boss
 * as destroyed and spawns a blood screen effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnightWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface {

    private float TIME_TO_LIVE = 10f;
    private float ATTACK_INTERVAL = 5f;
    private float cumulativeTime;
    /// <summary>
    /// Static, so every knight shares one list. It is filled from pathsPrefabs only while empty, so
    /// later knights reuse the paths the first one created.
    /// </summary>
    public static List<iTweenPath> pathList = new List<iTweenPath>();
    public iTweenPath[] pathsPrefabs;
    private GameObject wrapperGameObject;
    private bool stoppedForDead;

    // Use this for initialization
    private void Start () {
        base.Start();
        if (KnightWrapper.pathList.Count == 0) {
            for (int i = 0; i < pathsPrefabs.Length; i++) {
                iTweenPath path = (iTweenPath)Instantiate(pathsPrefabs[i]);
                KnightWrapper.pathList.Add(path);
                // The paths live under the background's transform, and iTweenPath.GetPath later
                // looks them up by name.
                path.transform.parent = BackgroundController.GetInstance().transform;
            }
        }

        this.wrapperGameObject = new GameObject("KightWrapper");
        // The wrapper is what movePath tweens. The knight stays at local zero inside it, so all
        // path motion is applied to the wrapper.
        this.transform.parent = wrapperGameObject.transform;
        this.gameObject.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        this.wrapperGameObject.transform.parent = EnemyContainerController.GetInstance().transform;
        // This is set after parenting, so (137, -181.5, 0) is relative to the enemy container.
        this.wrapperGameObject.transform.localPosition = new Vector3(137f,-181.5f,0);
    }

    // Update is called once per frame
    private void Update () {
        base.Update();

        if (!stoppedForDead) {
            idle();
        }
    }
		
    public override void dead () {
        // The flag keeps idle() from starting a new action in any Update that runs before Unity's
        // deferred Destroy removes the object.
        stoppedForDead = true;
        StageDataController.GetInstance().fightBossState = StageDataController.BossStateType.DESTROYED;
        Destroy(this.gameObject);
        GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
        Instantiate(prefab);
    }

    protected override void userTriggeredAction(SmoothMoves.UserTriggerEvent triggerEvent)
    {
        base.userTriggeredAction(triggerEvent);

        // This is reached only when a "dead" clip fires on its head bone. dead() itself destroys
        // the knight at once without playing that clip.
        if (triggerEvent.animationName == "dead" && triggerEvent.boneName == "head") {
            Destroy(this.gameObject);
            GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
            Instantiate(prefab);
        }
        else if (triggerEvent.animationName == "attack" && triggerEvent.boneName == "Body" && triggerEvent.frame >= 20) {
            //移動終了
            attack1Back2Pos();
        }
        else if (triggerEvent.animationName == "attack2" && triggerEvent.boneName == "Body" && triggerEvent.frame >= 35) {
            //移動終了
            attack1Back2Pos();
        }
    }

    #region implemented abstract members of EnemyInterface

    public EnemyType.Type getEnemyType ()
    {
        return EnemyType.Type.NORMAL;
    }

    #endregion

    void idle () {
        // An action starts only once the interval has elapsed and idle is playing. Time keeps
        // accumulating during an attack, so the next action can begin on the first frame idle
        // resumes.
        if (cumulativeTime >= ATTACK_INTERVAL && this.characterAnimation.IsPlaying("idle")) {
            this.chooseAction();
            // The float overload of Random.Range returns 2 to 5 inclusive. After the first
            // 5-second wait, each later wait is 2 to 5 seconds.
            ATTACK_INTERVAL = Random.Range(2f, 5f);
            cumulativeTime = 0f;
        }
        cumulativeTime += Time.deltaTime;
    }

    void attack1 () {
        string path = "KnightPath01";
        this.characterAnimation.CrossFade("attack");
        this.movePath(path, 1f, false);
    }

    void attack1Back2Pos () {
        string path = "KnightPath01";
        // Both clips are queued, so the return clip follows the current attack and idle follows
        // it, letting idle() choose again.
        this.characterAnimation.CrossFadeQueued("back2pos");
        this.characterAnimation.CrossFadeQueued("idle");
        // isReverse walks KnightPath01 from its last point to its first. Both charge clips return
        // through this method.
        this.movePath(path, 1f, true);
    }

    void attack2 () {
        string path = "KnightPath02";
        this.characterAnimation.CrossFade("attack2");
        this.movePath(path, 1f, false);
    }

    void attack3 () {
        this.characterAnimation.CrossFade("attack3");
        this.characterAnimation.CrossFadeQueued("idle");
        GameObject prefab = Resources.Load("Prefabs/Characters/ButterflyPrefab") as GameObject;
        Instantiate(prefab);
    }

    void chooseAction () {
        // The int overload excludes 12, giving 0 to 11. Values 0-3 (4 of 12) charge along
        // KnightPath01, 4-6 (3 of 12) charge along KnightPath02, and 7-10 (4 of 12) spawn the
        // butterfly. A value of 11 starts nothing, but idle() still resets the timer.
        int rndNum = Random.Range(0, 12);
        if (rndNum >= 0 && rndNum <= 3) {
            this.attack1();
        }
        else if (rndNum >= 4 && rndNum <= 6) {
            this.attack2();
        }
        else if (rndNum >= 7 && rndNum <= 10) {
            this.attack3();
        }
    }
		
    void movePath (string pathName, float time, bool isReverse, string onCompleteFunc=null) {
        // Fetches the named path's points, reversed on request, and tweens the wrapper along them
        // over time seconds with quadratic ease in and out.
        Vector3[] path = null;
        if (isReverse) {
            path = iTweenPath.GetPathReversed(pathName);
        }
        else {
            path = iTweenPath.GetPath(pathName);
        }

        // Without a callback name, no oncomplete is set. With one, iTween sends that method name
        // to this knight's GameObject when the tween ends.
        if (onCompleteFunc == null) {
            iTween.MoveTo(this.wrapperGameObject, iTween.Hash(
                "path"         , path,
                "movetopath"   , false,
                "orienttopath" , false,
                "looktime"     , 0.5f,
                "time"         , time,
                "easetype"     , iTween.EaseType.easeInOutQuad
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
                "oncomplete"   , onCompleteFunc
            ));
        }
    }
}
