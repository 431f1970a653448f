/*
 * Bobs the object in local space: iTween moves it to local y and back forever, with time, delay
 * and easing set in the inspector.
 */
using UnityEngine;


public class Skin_Animus1 : MonoBehaviour {

    public iTween.EaseType es;
    public float time;
    public float delay;
    public float y; 


	void Start () {
        iTween.MoveTo(this.gameObject, iTween.Hash("time", this.time 
                                                   , "delay" , this.delay 
		                                         , "easetype" , es
		                                         , "islocal" , true
		                                         , "y" , y 
		                                        , "looptype", iTween.LoopType.pingPong));

	}
	
}
