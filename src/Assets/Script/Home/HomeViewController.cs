/*
 * Holds the Home backdrop sprite renderers, and its Init and StartGame methods do nothing.
 */
using UnityEngine;

public class HomeViewController : BaseView {

	public SpriteRenderer bg;
	public SpriteRenderer belle;
	public SpriteRenderer daniel;
	public SpriteRenderer bgFront;
	public SpriteRenderer light;


	public void Init() {

	}

	public void StartGame() {
	}
}
