/*
 * Holds a table of localized strings set in the inspector and looks them up by ID in the current
 * language slot. Initialize copies the instance array into static fields and builds the ID map, so
 * the static GetString depends on the singleton having initialized. The language slot starts from
 * Property.LanguageIndex, and SetIndex changes it for every later lookup.
 */
using UnityEngine;

public class GameString : EL_Singleton<GameString>
{
    [System.Serializable]
    public class LocalStrings : EL_IDMapValue<string>, System.IComparable<LocalStrings>
    {
        public string ID;
        /// <summary>
        /// Each entry has four language slots, and all start as empty strings rather than null, so
        /// GetString can call Replace on any slot.
        /// </summary>
        public string[] Strings = new string[4];
        
        public LocalStrings()
        {
            ID = string.Empty;
            for (int i = 0; i < 4; i++) {
                Strings[i] = string.Empty;
            }
        }

        public string GetID()
        {
            return (ID);
        }
        
        public int CompareTo(LocalStrings other)
        {
            return (ID.CompareTo(other.ID));
        }
    }
    
    public float[]          characterSpacings;
    public float[]          lineSpacings;
    
    public LocalStrings[]   Strings;
    
    private static LocalStrings[]               sStrings = null;
    private static EL_IDMap<string, LocalStrings>   sStringMap = null;
    private static int                              sIndex = 0;
    
    public static void SetIndex(int iIndex)
    {
        sIndex = iIndex;
    }
    
    public static int GetIndex()
    {
        return (sIndex);
    }
    
    public static string GetString(string iID)
    {
        if (!sStringMap.ContainsKey(iID)) {
            return (string.Empty);
        }
        
        LocalStrings localStrings = sStringMap[iID];
        
        // A slot index past the entry's array gives an empty string; for example, index 4 with
        // four slots.
        if (sIndex >= localStrings.Strings.Length) {
            return (string.Empty);
        }
        
        // Turns the two-character sequence backslash-n in the data into a real line break.
        return (localStrings.Strings[sIndex].Replace("\\n", "\n"));
    }
    
    protected override void Initialize()
    {
        sStrings = Strings;
        sStringMap = new EL_IDMap<string, LocalStrings>(sStrings, string.Empty);
        sIndex = Property.LanguageIndex;
        
        enabled = false;
    }
}
