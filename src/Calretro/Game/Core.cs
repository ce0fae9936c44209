/*
 * Two generic singleton bases for components of type T. The first Awake whose object really is a T
 * becomes the static instance, and later copies have their game objects destroyed.
 * SingleDontDestroy also keeps the kept object alive across scene loads.
 */
using UnityEngine;


namespace Calretro.Game {
    public class SingleDontDestroy<T>:MonoBehaviour 
        where T : MonoBehaviour {
        public static T			        instance { get; private set; }

        public virtual void Awake() {
            T t = this as T;
	        if(instance == null && t != null){
		        instance = t;
		        DontDestroyOnLoad(gameObject);
	        }else {
	            // A repeat Awake on the kept object gives instance == t, so that object is not
	            // destroyed.
	            if(instance != t){
		            Destroy(gameObject);
	            }
	        }
        }
    }


    public class SingleTemp<T>:MonoBehaviour
        where T : MonoBehaviour {
        public static T			        instance { get; private set; }
        
        public virtual void Awake() {
			T t = this as T;
			if(instance == null && t != null){
				instance = t;
			}else {
				if(instance != t){
					Destroy(gameObject);
				}
			}
        }
    }
}
