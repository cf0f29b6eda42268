using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stage row plus per-play state: crntAttrEnemNum and the two lists are reset by the init methods,
/// crntEnemyNum by StageDataController.loadStage.
/// </summary>
[System.Serializable]
public class StageData {
	
	public int id;					// id 
	public float scrollSpeed;		// BG scrolling speed.
	public float stageTotalTime;	// play time.
	public float encountInterval;	// encounter interval.
	public int clearBonus;			// bonus of stage clear.
	public int attributedEnemyNum;	// number of attributed enemy.
	
	public int bossId;				// boss id.
	public int bossLvl;				// boss level
	
	public string startDialogList;	// StartDialogueList file name
	public string bossDialogList;		// BossDialogList file name
	public string endDialogList;		// EndDialogue file name
	
	public int endingflag;		 	// ending flag
	
	public int[] enemyIdArray = new int[3];		// enemy ID array (Enemy 1, 2, 3)
	public int[] enemyLevelArray = new int[3];	// level of Enemy1, 2, 3
	
	public int[] enemyEncArray = new int[3];	// encounter weight (Enemy 1, 2, 3) 
	
	public int crntEnemyNum;		// how many enemies appeared.
	public int crntAttrEnemNum;		// how many attr enemies appeared.
	
	public List<float> enemyEncountList = new List<float>();
	public List<int> attrEnemTimeList = new List<int>();
	
	/// <summary>
	/// Weighted pick over the three slots. Weights 2,3,5 give rnd in 0..9; 0-1 picks slot 0, 2-4
	/// slot 1, 5-9 slot 2. Zero total weight makes Random.Range return 0, which still falls through
	/// to slot 0.
	/// </summary>
	public int chooseEnemyPos(){
		int totalWeight = enemyEncArray[0] + enemyEncArray[1] + enemyEncArray[2];
		
		int rnd = Random.Range(0, totalWeight);
		
		int bottomLine = 0;
		int topLine = 0;
		
		for(int i=0; i < enemyEncArray.Length; i++){
			topLine += enemyEncArray[i];
			
			if(rnd >= bottomLine && rnd < topLine){
				return i;
			}
			
			bottomLine = topLine;			
		}
		return 0;
	}
	
	public int getEnemyId(int pos){
		return enemyIdArray[pos];
	}
	
	public int getEnemyLevel(int pos){
		return enemyLevelArray[pos];
	}
	
	/// <summary>
	/// isInit reads the first interval without advancing; otherwise the index moves on. Throws once
	/// crntEnemyNum passes the list, so check canMakeEnemy first.
	/// </summary>
	public float getRandomizedEncounterInterval(bool isInit){
		float interval = enemyEncountList[crntEnemyNum];
		if(!isInit){
			crntEnemyNum++;
		}
		return interval;
	}
	
	// this should be called before stage begins.
	public void initNormalEnemyAppearTime(){
		
		// Enemy count is total time over interval, truncated: 30 / 4 gives 7. Each gap varies by
		// half a second either way.
		float totalTime = 0;
		int enemyCount = (int)(stageTotalTime/encountInterval);
		enemyEncountList.Clear();
		
		for(int i=0; i < enemyCount; i++){
			float t = Random.Range(encountInterval-0.5f, encountInterval+0.5f);
			totalTime += t;
			enemyEncountList.Add(t);
		}
		Debug.Log("total: " + totalTime + ", stageTotalTime: " + stageTotalTime);
		
		// If the random gaps overrun the stage, it is lengthened to fit plus one second.
		if(totalTime > stageTotalTime){
			stageTotalTime = totalTime + 1; 
		}
		
	}
	
	/// <summary>
	/// Picks attributedEnemyNum distinct spawn indexes. Must run after initNormalEnemyAppearTime;
	/// if attributedEnemyNum exceeds the spawn count this loop never ends.
	/// </summary>
	public void initAttributedEnemyAppearTime()
	{
		attrEnemTimeList.Clear();
		crntAttrEnemNum = 0;
		
		Debug.Log ("enemyEncountList.Count: " + enemyEncountList.Count);
		while(attrEnemTimeList.Count < attributedEnemyNum){
			int rnd = Random.Range(0, enemyEncountList.Count);
			if(attrEnemTimeList.Count == 0){
				Debug.Log ("******************2 " + rnd);
				attrEnemTimeList.Add(rnd);
				continue;
			}
			
			bool duplicated = false;
			for(int i=0; i < attrEnemTimeList.Count; i++){
				if(attrEnemTimeList[i] == rnd){
					duplicated = true;
					break;
				}
			}
			
			if(!duplicated) {
				Debug.Log ("******************2 " + rnd);
				attrEnemTimeList.Add(rnd);
			}
		}
		
		attrEnemTimeList.Sort();
		
	}
	
	/// <summary>
	/// Consumes the matching index so each attributed spawn fires once per play.
	/// </summary>
	public bool isAttrEnemyAppearEnabled(){
		for(int i=0; i < attrEnemTimeList.Count; i++){
			if(attrEnemTimeList[i] == crntEnemyNum){
				attrEnemTimeList.RemoveAt(i);
				return true;
			}
		}
		
		return false;
	}
	
	public bool canMakeEnemy(){
		if(crntEnemyNum < enemyEncountList.Count){
			return true;
		}
		return false;
	}
	
	
	public void printData(){
		Debug.Log ( "[StageData] id: " + id + ", scrollSpeed: " + scrollSpeed + ", stageTotalTime: " + stageTotalTime + ", encountInterval: " + encountInterval 
			+ ", clearBonus: " + clearBonus + ", attributedEnemyNum: " + attributedEnemyNum );
	}
}
