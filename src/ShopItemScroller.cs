/*
 * A vertical flick-scroll container for the shop items that moves itself by each reported velocity
 * and clamps its local Y.
 */
using UnityEngine;

public class ShopItemScroller : EL_FlickScroll {
		
	public float itemHeight;
	public int itemNum;
	
	private Vector3 tmpVector = new Vector3();
	
	public void OnScroll( float mVelocity )
	{
		tmpVector = this.transform.localPosition;
		tmpVector.y += mVelocity;
		// The upper bound is itemHeight times (weapon count + itemNum). For example, height 100, 5
		// weapons and itemNum 2 give a range of 0..700.
		tmpVector.y = Mathf.Clamp (tmpVector.y, 0, itemHeight * (WeaponDataController.GetInstance().weaponDataListList.Length + itemNum));
		this.transform.localPosition = tmpVector;
	}
}
