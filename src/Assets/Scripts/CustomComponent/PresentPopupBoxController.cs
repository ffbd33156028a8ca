/*
 * Once hide is called, fades a Spine skeleton's alpha toward zero over keepTime seconds. Start
 * caches the starting color and a per-second step, hide records when fading began, and Update
 * lowers alpha each frame until keepTime has passed.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class PresentPopupBoxController : MonoBehaviour {
	private SkeletonAnimation sk;
	private float birthTime;
	private Color currentColor;
	private float step;
	private bool startHide;
	private float keepTime = 10f;
	void Awake () {
		sk = GetComponent<SkeletonAnimation> ();
	}

	void Start()
	{
		currentColor = sk.skeleton.GetColor ();
		// With alpha 1 and keepTime 10, the step is 0.1 per second, so the box reaches 0 in about
		// 10 s.
		step = currentColor.a / keepTime;
	}
	
	void Update()
    {
        // After keepTime seconds from hide, Update stops changing the color. Alpha is also clamped
        // at 0, so it never goes negative.
        if (Time.time - birthTime > keepTime)
        {
            return;
        }
		if(startHide){
			currentColor.a -= step * Time.deltaTime;
			if (currentColor.a < 0)
				currentColor.a = 0;
			sk.skeleton.SetColor (currentColor);
		}
	}
	public void hide()
	{
		startHide = true;
		birthTime = Time.time;
	}
}
