/*
 * Static helpers that count named active children, load prefabs from Resources, format seconds as
 * a clock string and choose the car count for the current map.
 */
using System.Linq;
using UnityEngine;
using System;

public class ValriroUtil {
	public static  int Listchild(GameObject go, string name)
	{
		// Counts only direct children that are themselves active and whose name matches exactly.
		return go.transform.Cast<Transform>().Select(x => x.gameObject).Where(x => x.activeSelf && x.name.Equals(name)).Count();
	}
    public static GameObject getPrefab(string path)
    {
        // Returns null when nothing exists at the path or when the asset is not a GameObject.
        return Resources.Load(path) as GameObject;
    }
    public static string secondToText(float time){
		TimeSpan span = TimeSpan.FromSeconds(time);
        // For example, 75.5 seconds gives 0:01:15:500. Hours are not padded, and whole days are
        // dropped.
        return string.Format("{0:}:{1:00}:{2:00}:{3:000}", span.Hours, span.Minutes, span.Seconds, span.Milliseconds);
	}
	
	/// <summary>
	/// Returns 1 on elimination maps and 8 on all other maps.
	/// </summary>
	public static int maxCar(){
		for (int i = 0;i < Global.EliminationMap.Length; i++){
			if (Global.sMap == Global.EliminationMap[i]){
				return 1;
			}
		}
		return 8;
	}
}
