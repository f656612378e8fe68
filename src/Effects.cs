/*
 * Resolves effect prefabs by name from Resources/Effects through a scene-wide Instance set in
 * Awake. Names added with LoadCacheEffect are found in the list without a load. Other names are
 * loaded on every call, giving null if absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effects : MonoBehaviour {
	List<GameObject> _Effects = new List<GameObject>();
	public static Effects Instance;

	void Awake(){
		Instance = this;
	}

	public void LoadCacheEffect(string _name){
		GameObject _Obj = GetObjInResource (_name);
		if(_Obj && !_Effects.Contains(_Obj))
			_Effects.Add (_Obj);
	}

	public GameObject GetEffectByName(string _name){
		foreach(GameObject FX in _Effects){
			if(FX.name == _name){
				return FX;
			}
		}//Foreach

		return GetObjInResource(_name);
	}//Func GetEffectByName

	GameObject GetObjInResource(string _name){
		return Resources.Load<GameObject>("Effects/"+_name);
	}
}
