using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flying enemy that the knight summons. It puts itself under the enemy container through a wrapper
/// object, which flies at the hero along one of its iTween paths; one that reaches the end of its
/// path has got past.
/// </summary>
public class ButterflyWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface {

    public static List<iTweenPath> pathList = new List<iTweenPath>();
    public iTweenPath[] pathsPrefabs;
    public GameObject wrapperGameObject;
    public float flyTime = 3f;

    private void Start () {
        base.Start();
        // Static like the knight's and the queen's lists: only the first butterfly makes the paths.
        if (ButterflyWrapper.pathList.Count == 0) {
            for (int i = 0; i < pathsPrefabs.Length; i++) {
                iTweenPath path = (iTweenPath)Instantiate(pathsPrefabs[i]);
                ButterflyWrapper.pathList.Add(path);
                path.transform.parent = BackgroundController.GetInstance().transform;
            }
        }

        // The tween moves the wrapper, so paralysis can pause it there.
        this.wrapperGameObject = new GameObject("ButterflyWrapper");
        this.wrapperGameObject.transform.parent = EnemyContainerController.GetInstance().transform;
        this.transform.parent = wrapperGameObject.transform;
        this.transform.localPosition = Vector3.zero;

        this.characterAnimation.CrossFade("attack");
        iTweenPath flightPath = ButterflyWrapper.pathList[Random.Range(0, ButterflyWrapper.pathList.Count)];
        iTween.MoveTo(this.wrapperGameObject, iTween.Hash(
            "path"             , flightPath.nodes.ToArray(),
            "movetopath"       , false,
            "time"             , flyTime,
            "easetype"         , iTween.EaseType.linear,
            "oncompletetarget" , this.gameObject,
            "oncomplete"       , "flownPast"
        ));
    }

    public override void dead () {
        Destroy(this.wrapperGameObject);
        GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
        Instantiate(prefab);
    }

    private void flownPast () {
        GameData.missedCount++;
        Destroy(this.wrapperGameObject);
    }

    #region implemented abstract members of EnemyInterface

    public EnemyType.Type getEnemyType ()
    {
        return EnemyType.Type.NORMAL;
    }

    #endregion
}
