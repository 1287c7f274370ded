/*
 * Singleton base: GetInstance returns the static instance, lazily creating a GameObject named
 * after T that carries T; Awake keeps the first instance, running Init once, and destroys the
 * GameObjects of later duplicates.
 */
using UnityEngine;

public abstract class Manager<T> : MonoBehaviour where T : Manager<T> {
	protected static T manager;
	protected bool initialised;
	
	public static T GetInstance() {
		if(manager == null) {
			Create();
		}
		return manager;
	}
	
	protected static void Create() {
		GameObject go = new GameObject();
		go.name = typeof(T).Name;
		manager = (T)go.AddComponent(typeof(T));
	}
	
	private void Awake() {
		if(manager == null) {
			if(!initialised) {
				Init();
			}
			manager = this as T;
		}else if(manager != this as T) {
			Destroy(gameObject);
		}
	}
	
	protected virtual void Init() {
		initialised = true;
	}
}
