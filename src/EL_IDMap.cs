/*
 * Builds a dictionary from an array, keyed by each element's own ID. Elements whose ID equals the
 * given invalid ID, or repeats an ID already added, are logged and skipped. Get returns the
 * default value for absent keys rather than throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface EL_IDMapValue<T_ID>
{
	T_ID GetID();
}

public class EL_IDMap<T_ID, T_VALUE> : Dictionary<T_ID, T_VALUE> 
	where T_ID :IComparable
	where T_VALUE : EL_IDMapValue<T_ID>
{
	readonly T_ID mInvalidID;

	public EL_IDMap(T_VALUE[]iArray , T_ID iInvalidID)
	{
		mInvalidID = iInvalidID;

		for(int i = 0; i <iArray.Length; ++i)
		{
			T_ID id = iArray[i].GetID();

			//the id must not be invalide id and not overlap with the others
			if(id.CompareTo(mInvalidID) == 0)
			{
				Debug.LogError(string.Format("EL_IDMap<{0}> : invalid id [{1}] = {2}",typeof(T_VALUE),i,id));
				continue;
			}

			// The first element with a given ID is kept, and later duplicates are dropped.
			if(ContainsKey(id))
			{
				Debug.LogError(string.Format("EL_IDMap<{0}> : overlap id [{1}] = {2}",typeof(T_VALUE),i,id));
				continue;
			}

			Add(id,iArray[i]);
		}//for
	}


	public T_VALUE Get(T_ID iID)
	{
		T_VALUE val;
		if(!TryGetValue(iID , out val))
		{
			val = default(T_VALUE);
		}
		return val;
	}



}//EL_IDMap
