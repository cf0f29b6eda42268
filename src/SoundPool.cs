/*
 * Plays one-shot sound effects, looping effects and background music from prefabs. Initialize
 * copies the inspector arrays into static ID maps and creates the loop table, so the static play
 * methods rely on it having run first. One-shot effects are spawned through the pool's Generate.
 * Loops are kept in a table keyed by ID, so each ID plays at most once until it is stopped. A
 * single BGM object is tracked together with its ID and is replaced when a different ID is asked
 * for. Each play method does nothing when the matching GameData sound setting is off.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundPool : EL_ObjectPool<SoundPool>
{
    [System.Serializable]
    public class SoundKeyValuePair : EL_IDMapValue<string>, System.IComparable<SoundKeyValuePair>
    {
        public string ID;
        public GameObject Object;
        
        public SoundKeyValuePair()
        {
            ID = string.Empty;
            Object = null;
        }
        
        public string GetID()
        {
            return (ID);
        }
        
        public int CompareTo(SoundKeyValuePair other)
        {
            return (ID.CompareTo(other.ID));
        }
    }
    
    public SoundKeyValuePair[]      Sounds;
    public SoundKeyValuePair[]      BGMs;
    
    /** Don't forget to set the loop in a sound object. */
    public SoundKeyValuePair[]      LoopSEs;
    /// <summary>
    /// Maps a loop ID to its spawned object; StopLoopSE removes the entry when it destroys that
    /// object.
    /// </summary>
    private static Hashtable LoopSEHashTable = null;
    
    private static SoundKeyValuePair[] sSounds = null;
    private static EL_IDMap<string, SoundKeyValuePair> sSoundMap = null;
    private static SoundKeyValuePair[] sLoopSounds = null;
    private static EL_IDMap<string, SoundKeyValuePair> sLoopSoundMap = null;
    private static GameObject sCurrentBGM = null;
    private static string sCurrentBGMID = string.Empty;
    
    /** prepareSE */
    public static GameObject PlaySE(string iID)
    {
        if (!GameData.GetInstance().getUseSE()) {
            return null;
        }
        
        // IDs that are not registered, or that are registered without an object, return null, so
        // callers must handle null.
        if (!sSoundMap.ContainsKey(iID)) {
            return null;
        }

        if (sSoundMap[iID].Object == null) {
            return null;
        }

        return (Generate(sSoundMap[iID].Object, Vector3.zero, Quaternion.identity));
    }
    
    public static void PlayLoopSE(string iID)
    {
        if (!GameData.GetInstance().getUseSE()) {
            return;
        }
        
        if (!sLoopSoundMap.ContainsKey(iID)) {
            return;
        }

        if (sLoopSoundMap[iID].Object == null) {
            return;
        }

        // A request for an ID that is already looping is ignored, so repeated calls never stack
        // copies.
        if (!LoopSEHashTable.Contains(iID)) {
            GameObject loopSE = Generate(sLoopSoundMap[iID].Object, Vector3.zero, Quaternion.identity);
            LoopSEHashTable.Add(iID, loopSE);
        }
    }
    
    public static void StopLoopSE(string iID)
    {
        // The Hashtable indexer gives null for a missing key, so stopping an ID that is not
        // playing does nothing.
        if (LoopSEHashTable[iID] != null) {
            Destroy((GameObject)LoopSEHashTable[iID]);
            LoopSEHashTable.Remove(iID);
        }
    }
    
    public static void StopLoopSEAll()
    {
        int count = LoopSEHashTable.Keys.Count;
        // The keys are copied first because StopLoopSE removes entries, and changing the table
        // while enumerating its Keys would throw.
        string[] keys = new string[count];
        LoopSEHashTable.Keys.CopyTo(keys, 0);
        
        for (int i = 0; i < count; i++) {
            string key = keys[i];
            StopLoopSE(key);
        }
    }
    
    public static void PauseLoopSEAll(bool isPause)
    {
        foreach (string key in LoopSEHashTable.Keys) {
            GameObject loopSE = (GameObject)LoopSEHashTable[key];
            // Pausing keeps the entries, so a later call with false resumes the same objects.
            if (isPause) {
                loopSE.GetComponent<AudioSource>().Pause();
            } else {
                loopSE.GetComponent<AudioSource>().Play();
            }
        }
    }
    
    public static GameObject PlayBGM(string iID)
    {
        if (!GameData.GetInstance().getUseBGM()) {
            return null;
        }
        
        // Asking for the BGM that is already playing returns the existing object and does not
        // restart it.
        if (sCurrentBGMID == iID) {
            return sCurrentBGM;
        }
        StopBGM();
        // Loaded by the path "Prefabs/Sounds/" plus the ID, not taken from the BGMs array.
        sCurrentBGM = Instantiate(Resources.Load("Prefabs/Sounds/" + iID), Vector3.zero, Quaternion.identity) as GameObject;
        sCurrentBGMID = iID;
        
        return sCurrentBGM;
    }
    
    public static GameObject PlayBGMFromResource (string iID)
    {
        if (!GameData.GetInstance().getUseBGM()) {
            return null;
        }
        
        // Unlike PlayBGM, this object is not recorded as the current BGM, so StopBGM does not
        // remove it.
        GameObject sound = Resources.Load("Prefabs/Sounds/" + iID) as GameObject;
        return Generate(sound, Vector3.zero, Quaternion.identity);
    }
    
    public static void StopBGM()
    {
        if (sCurrentBGM != null) {
            Destroy(sCurrentBGM);
            sCurrentBGM = null;
            // Clearing the ID lets the next PlayBGM with any ID spawn fresh.
            sCurrentBGMID = string.Empty;
        }
    }
    
    public int getBGMNum()
    {
        return BGMs.Length;
    }
    
    public static string GetCurrentBGMID()
    {
        return sCurrentBGMID;
    }
    
    protected override void Initialize()
    {
        base.Initialize();
        
        sSounds = Sounds;
        sSoundMap = new EL_IDMap<string, SoundKeyValuePair>(sSounds, string.Empty);
        sLoopSounds = LoopSEs;
        sLoopSoundMap = new EL_IDMap<string, SoundKeyValuePair>(sLoopSounds, string.Empty);
        LoopSEHashTable = new Hashtable();
        
        enabled = false;
    }
}
