/*
 * Lazily creates one TestEntryButton host through Instance. When GameConfig.testEntryTest equals
 * TestEntryButton, show loads the button prefab from Resources and parents it under the object
 * tagged Canvas. Clicking it loads the TestEntry scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestEntryButton : MonoBehaviour
{
    private static TestEntryButton uniqueInstance;

    TestEntryButton()
    {

    }

    public static TestEntryButton Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so after a
            // scene change destroys the host, a fresh host GameObject is created here.
            if (uniqueInstance == null)
            {
                uniqueInstance = new GameObject("TestEntryButton").AddComponent<TestEntryButton>();
            }
            return uniqueInstance;
        }
    }

    void Start()
    {
        GameObject canvasButton = GameObject.FindGameObjectWithTag("TestEntryButton");
        if (canvasButton != null)
        {
            // SetParent with one argument keeps world position, which changes local scale and
            // position; resetting them here puts the tagged button at scale one on its anchor.
            canvasButton.transform.localScale = Vector3.one;
            (canvasButton.transform as RectTransform).anchoredPosition = Vector3.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void show()
    {
        if(GameConfig.testEntryTest == GameConfig.TestEntryTest.TestEntryButton)
        {
            string prefabName = "TestEntryButton";
            Transform button = Instantiate<Transform>(Resources.Load<Transform>(prefabName));

            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");            //获取  canvas布局 
            if (canvas)
            {
                button.SetParent(canvas.transform);
            }
        }
    }

    public void hide()
    {

    }

    public void OnClickButton()
    {
        SceneManager.LoadSceneAsync("TestEntry");
    }
}
