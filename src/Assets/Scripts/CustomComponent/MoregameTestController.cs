/*
 * After two seconds, ShowSprite puts the sprite cached in loadedSprite under "UI/Test/mg.png" onto
 * the ChildIcon child's SpriteRenderer, if both exist.
 */
using UnityEngine; 
using System.Collections;

public class MoregameTestController : BaseView {
	void Start () {
	}
	IEnumerator ShowSprite(){
		yield return new WaitForSeconds (2f);
		Transform child = transform.Find ("ChildIcon");
		if(child){
			SpriteRenderer sr = child.GetComponent<SpriteRenderer> ();
			if (sr) {
				sr.sprite = loadedSprite ["UI/Test/mg.png"];
			}
		}
	}
	
	
	void Update () {
	}
}
