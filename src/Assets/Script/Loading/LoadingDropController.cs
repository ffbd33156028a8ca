using UnityEngine;

public class LoadingDropController : MonoBehaviour
{
	public Loading m_loading;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Forwards the dismiss notice to the linked Loading. m_loading must be assigned.
	/// </summary>
	public void OnMirrorWillDisMiss() {
		m_loading.DropWillDismiss ();
	}
}
