/*
 * Fades a Spine skeleton's alpha to zero over keepTime seconds once hide is called. Start caches
 * the skeleton colour and a per-second fade step. Update lowers alpha only while startHide is set
 * and no more than keepTime seconds have passed since birthTime.
 */
using UnityEngine;
using Spine.Unity;

public class SpineFade : MonoBehaviour
{
	SkeletonAnimation sk;
	public float keepTime = 2.0f;
	float birthTime = 0;
	Color currentColor;
	float step;
	private bool startHide = false;

	void Awake(){
		Debug.Log("####  spineFade awake  ####");
	}

	// Use this for initialization
	void Start () {
		Debug.Log("####  spineFade start  ####");
		sk = GetComponent<SkeletonAnimation>();
		currentColor = sk.skeleton.GetColor();
		// Example: alpha 1 and keepTime 2 give a step of 0.5 per second, so alpha reaches zero at
		// about keepTime.
		step = currentColor.a/ keepTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - birthTime > keepTime){
			return;
		}
		if(startHide){
			currentColor.a -= step * Time.deltaTime;
			if(currentColor.a < 0){
				currentColor.a = 0;
			}
			sk.skeleton.SetColor(currentColor);
		}
	}

	public void hide(){
		startHide = true;
		birthTime = Time.time;
	}
}
