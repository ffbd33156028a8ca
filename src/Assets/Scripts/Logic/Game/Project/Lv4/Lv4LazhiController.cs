/*
 * Controller of lazhi machine
 * hides the machine five seconds after it starts working
 */
using UnityEngine;

public class Lv4LazhiController : MonoBehaviour {

	private bool m_working;
	private bool m_timeCounting;
	private float m_beginTime;

	void Update () {
		if (!m_timeCounting) return;
		
		// The machine hides itself just over 5 seconds after StartWork. Reset clears only
		// m_working, which stops a pending hide without stopping the timer.
		if (Time.time - m_beginTime > 5f && m_working) {
			FinishDone();
			m_timeCounting = false;
		}
	}
	
	public void StartWork() {
		m_beginTime = Time.time;
		m_working = true;
		m_timeCounting = true;
	}
	
	private void FinishDone() {
		m_working = false;
		gameObject.SetActive(false);
	}
	
	public void Reset() {
		m_working = false;
	}
}
