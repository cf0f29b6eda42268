/*
 * Holds the katana type and level-band constants and sets a weapon BoxCollider's center and size
 * from the katana's element and current level. setCollisionSize looks up the weapon data, and each
 * per-element method picks one of three fixed boxes by level: below 5, 5 to 14, or 15 and above.
 * Each higher band gives a box at least as large as the one below it.
 */
using UnityEngine;

public class WeaponCollisionController {
    public const int KATANATYPE_FIRE = 0;
    public const int KATANATYPE_WATER = 1;
    public const int KATANATYPE_LIGHTENING = 2;
    /// <summary>
    /// These are exclusive upper bounds: level &lt; 5 is the first form, level &lt; 15 the second,
    /// and anything higher the third.
    /// </summary>
    public const int KATANA_FIRSTFORM_MAXLEVEL = 5;
    public const int KATANA_SECONDFORM_MAXLEVEL = 15;

    public static void setCollisionSize(int katanaType, BoxCollider weaponCollider) {
        WeaponData weaponData = WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
        // Any type other than water and lightening, fire included, uses the fire sizes.
        switch (katanaType) {
        case KATANATYPE_WATER :
            setWaterSize(weaponCollider, weaponData);
            break;
        case KATANATYPE_LIGHTENING :
            setLighteningSize(weaponCollider, weaponData);
            break;
        default :
            setFireSize(weaponCollider, weaponData);
            break;
        }
    }
		
    private static void setWaterSize (BoxCollider weaponCollider, WeaponData weaponData) {
        if (weaponData.level < KATANA_FIRSTFORM_MAXLEVEL) { //0-4
            weaponCollider.center = new Vector3(-20f,60f,0f);
            // The Z size is zero, so the box is flat in the sprite plane.
            weaponCollider.size = new Vector3(60f,80f,0f);
        }
        else if (weaponData.level < KATANA_SECONDFORM_MAXLEVEL) { //5-14
            weaponCollider.center = new Vector3(-20f,60f,0f);
            weaponCollider.size = new Vector3(80f,100f,0f);
        }
        else { //15
            weaponCollider.center = new Vector3(-10f,80f,0f);
            // The top band raises the center to 80 and grows the box to 100 by 140 around it.
            weaponCollider.size = new Vector3(100f,140f,0f);
        }
    }
		
    private static void setLighteningSize (BoxCollider weaponCollider, WeaponData weaponData) {
        if (weaponData.level < KATANA_FIRSTFORM_MAXLEVEL) { //0-4
            weaponCollider.center = new Vector3(-20f,55f,0f);
            weaponCollider.size = new Vector3(60f,90f,0f);
        }
        else if (weaponData.level < KATANA_SECONDFORM_MAXLEVEL) { //5-14
            weaponCollider.center = new Vector3(-20f,65f,0f);
            weaponCollider.size = new Vector3(80f,120f,0f);
        }
        else { //15
            weaponCollider.center = new Vector3(-10f,90f,0f);
            // Lightening's largest box, 120 by 150, matches fire's, but its center sits lower at
            // 90.
            weaponCollider.size = new Vector3(120f,150f,0f);
        }
    }
		
    private static void setFireSize (BoxCollider weaponCollider, WeaponData weaponData) {
        if (weaponData.level < KATANA_FIRSTFORM_MAXLEVEL) { //0-4
            weaponCollider.center = new Vector3(-20f,60f,0f);
            weaponCollider.size = new Vector3(60f,80f,0f);
        }
        else if (weaponData.level < KATANA_SECONDFORM_MAXLEVEL) { //5-14
            weaponCollider.center = new Vector3(-20f,65f,0f);
            // Fire's second form keeps the width at 60 and only grows the height, from 80 to 120.
            weaponCollider.size = new Vector3(60f,120f,0f);
        }
        else { //15
            weaponCollider.center = new Vector3(-20f,95f,0f);
            weaponCollider.size = new Vector3(120f,150f,0f);
        }
    }
}
