using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A number that counts up on its text, as a score shown after the photo.
public class JumpingNumberTextController : MonoBehaviour
{
	public Text m_text;
	public int m_from = 0;
	public int m_to = 100;
	public float m_duration = 2f;

	public void TestChange()
	{
		StartCoroutine(Jump());
	}

	IEnumerator Jump()
	{
		for (float t = 0; t < m_duration; t += Time.deltaTime)
		{
			m_text.text = Mathf.RoundToInt(Mathf.Lerp(m_from, m_to, t / m_duration)).ToString();
			yield return null;
		}
		m_text.text = m_to.ToString();
	}
}
