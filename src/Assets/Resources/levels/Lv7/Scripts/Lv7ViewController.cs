/*
 * Sets up and updates the character's outfit sprites for this level. OnInit reads the saved hair,
 * headwear and braid indexes and loads the matching sprites; the braid comes from Lv2 assets. The
 * Change methods, called by Lv7UIController, load a clothing sprite by index, show a particle at
 * that part and, for top, bottom and dress, switch visibility so a dress is never shown together
 * with a top and bottom. OnNaixiToolClick opens the popup game, and when it closes moves the
 * popup's finished bottle onto the character, re-sorts its renderers, ticks the tool and checks
 * level completion. StartPhotoStep opens the photo popup and, on close, calls back into
 * Lv7Manager.
 */
using UnityEngine;
using DG.Tweening;

//lv7 即将上岗的baby 身上的装备
public class Lv7ViewController : BaseDressupView
{
    public SpriteRenderer m_top;
    public SpriteRenderer m_bottom;
    public SpriteRenderer m_dress;
    public SpriteRenderer m_shoe;
    public Transform m_naixiContainer;
    public Transform m_photoPopupSavePicZone;
    public Transform m_photoPopupSaveImageContainer;
    public SpriteRenderer m_hair_front;
    public SpriteRenderer m_hair_back;
    public SpriteRenderer m_headwear;
    public SpriteRenderer m_brand;


    public override void OnInit()
    {
        int hair_index = DatabaseKit.GetIndex("HAIR_INDEX");
        int headwear_index = DatabaseKit.GetIndex("HEADWEAR_INDEX");
        int braid_index = DatabaseKit.GetIndex("BRAID_INDEX");
        
        string strF = "Lv7/hair/front/faxing_" + hair_index + ".png";

        // Hair 2 or 7 with any non-zero headwear uses the "_m" front variant. For example, hair 7
        // with headwear 3 gives faxing_7_m.png, while hair 7 with headwear 0 gives faxing_7.png.
        // Other hair indexes always use the plain file.
        if (hair_index == 2 || hair_index == 7)
        {
            if (headwear_index != 0)
            {
                strF = "Lv7/hair/front/faxing_" + hair_index + "_m.png";
            }
        }
        
        StartCoroutine(LoadSpriteAndReplace(strF, m_hair_front, delegate(Texture2D obj)
        {
            m_hair_front.enabled = true;
        }));
        
        // The back hair always uses the "_h" suffix, whatever the headwear.
        string strB = "Lv7/hair/back/faxing_" + hair_index + "_h.png";
        StartCoroutine(LoadSpriteAndReplace(strB, m_hair_back, delegate(Texture2D obj)
        {
            m_hair_back.enabled = true;
        }));
        
        // Headwear index 0 still loads a sprite, from path "Lv7/headwear/0.png".
        string strC = "Lv7/headwear/" + headwear_index + ".png";
        StartCoroutine(LoadSpriteAndReplace(strC, m_headwear, delegate(Texture2D obj)
        {
            m_headwear.enabled = true;
        }));

        // Example: braid 3 gives "Lv2/braid_popup/slide/3/state3_3.png".
        string strD = "Lv2/braid_popup/slide/" + braid_index + "/state3_" + braid_index + ".png";
        StartCoroutine(LoadSpriteAndReplace(strD, m_brand, delegate(Texture2D obj)
        {
            m_brand.enabled = true;
        }));
    }

    public void ChangeTop(int index)
    {
        // The reset flag is computed from the raw index before 0 is remapped to 1. Index 0
        // therefore shows top and bottom, hides the dress and loads top/1.png.
        ConflictTopBottom_Dress(m_top.transform, m_bottom.transform, m_dress.transform, true, false, false, index == 0);
        if (index == 0)
            index = 1;
        string strF = "Lv7/top/" + index + ".png";
        
        StartCoroutine(LoadSpriteAndReplace(strF, m_top, delegate(Texture2D obj)
        {
            m_top.enabled = true;
            BaseSalonManager.Instance.ShowPartParticle(m_top.transform.position, false);
        }));
    }

    public void ChangeBottom(int index)
    {
        ConflictTopBottom_Dress(m_top.transform, m_bottom.transform, m_dress.transform, false, true, false, index == 0);
        
        if (index == 0)
            index = 1;
        string strF = "Lv7/bottom/" + index + ".png";
        
        StartCoroutine(LoadSpriteAndReplace(strF, m_bottom, delegate(Texture2D obj)
        {
            m_bottom.enabled = true;
            BaseSalonManager.Instance.ShowPartParticle(m_bottom.transform.position, false);
        }));
    }

    public void ChangeDress(int index)
    {
        // Picking a dress hides both top and bottom through ConflictTopBottom_Dress.
        ConflictTopBottom_Dress(m_top.transform, m_bottom.transform, m_dress.transform, false, false, true, index == 0);
        
        string strF = "Lv7/dress/" + index + ".png";
        
        StartCoroutine(LoadSpriteAndReplace(strF, m_dress, delegate(Texture2D obj)
        {
            m_dress.enabled = true;
            BaseSalonManager.Instance.ShowPartParticle(m_dress.transform.position, false);
        }));
    }

    public void ChangeShoe(int index)
    {
        // Shoes are independent of the top/bottom/dress switching, so no visibility change happens
        // here.
        string strF = "Lv7/shoe/" + index + ".png";
        
        StartCoroutine(LoadSpriteAndReplace(strF, m_shoe, delegate(Texture2D obj)
        {
            m_shoe.enabled = true;
            BaseSalonManager.Instance.ShowPartParticle(m_shoe.transform.position, false);
        }));
    }

    public void OnNaixiToolClick(Transform tool)
    {
        // The tool transform is passed to the popup. The close delegate ignores the finish flag,
        // so the bottle is moved and the tool ticked on every close.
        var aCtrl = BasePopUp.ShowPopupCanvas<Lv7PopupGameController>("Lv7PopupGame", tool);
        aCtrl.SetCloseDelegate(delegate(bool finish)
		{
            OnNaixiToolRefresh(aCtrl, tool);
        });
    }

    void OnNaixiToolRefresh(Lv7PopupGameController ctrl, Transform tool)
    {
        Transform tf = ctrl.m_finishBottle;
        // The finished bottle is taken out of the popup's hierarchy and placed under
        // m_naixiContainer with a fixed scale and local position.
        tf.SetParent(m_naixiContainer);
        tf.localScale = Vector3.one * 0.2153f;
        tf.localPosition = new Vector3(-0.03f, -0.182f, 0f);

        // The bottle must have children named Front, Back, Milk, Top and XiGuang; otherwise Find
        // returns null and the following calls throw.
        SpriteRenderer frontRenderer = tf.Find("Front").GetComponent<SpriteRenderer>();
        SpriteRenderer backRenderer = tf.Find("Back").GetComponent<SpriteRenderer>();
        Transform bottleMilk = tf.Find("Milk");
        SpriteRenderer topRenderer = tf.Find("Top").GetComponent<SpriteRenderer>();
        SpriteRenderer xiGuangRenderer = tf.Find("XiGuang").GetComponent<SpriteRenderer>();

        // All parts go into the Default sorting layer with these orders: back 40, XiGuang and milk
        // 41, top 45, front 48. The back therefore draws behind the milk and the front draws on
        // top.
        frontRenderer.sortingLayerName = "Default";
        frontRenderer.sortingOrder = 48;
        backRenderer.sortingLayerName = "Default";
        backRenderer.sortingOrder = 40;
        topRenderer.sortingLayerName = "Default";
        topRenderer.sortingOrder = 45;
        xiGuangRenderer.sortingLayerName = "Default";
        xiGuangRenderer.sortingOrder = 41;
        

        frontRenderer.gameObject.layer = 9;
        backRenderer.gameObject.layer = 9;
        topRenderer.gameObject.layer = 9;
        xiGuangRenderer.gameObject.layer = 9;

        // Every milk child is re-sorted, not only the one that was filled in the popup.
        for (int i = 0; i < bottleMilk.childCount; i++)
        {
            SpriteRenderer renderer = bottleMilk.GetChild(i).GetComponent<SpriteRenderer>();
            renderer.sortingLayerName = "Default";
            renderer.sortingOrder = 41;
            renderer.gameObject.layer = 9;
        }

        // Runs after each popup close, so CheckLevelFinish and the tick can happen more than once.
        BaseSalonManager.Instance.ShowPartParticle(m_naixiContainer.position, true);
        TickController.Instance.AddTo(tool);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    public void StartPhotoStep()
    {
        // 打开相册UI
        Lv7PhotoPopUp photoPopUI = BasePopUp.Show<Lv7PhotoPopUp>("Lv7PhotoPopUp", null);
        // Both zone transforms are assigned right after Show returns.
        photoPopUI.m_savePicZone = m_photoPopupSavePicZone;
        photoPopUI.m_saveImageContainer = m_photoPopupSaveImageContainer;
        photoPopUI.SetCloseDelegate(delegate (bool finish)
        {
            ((Lv7Manager)BaseSalonManager.Instance).LevelFinishNeedTickCallBack2();
        });
    }

	/// <summary>
	/// isReset takes precedence over the other flags. isTop and isBottom give the same result, and
	/// isDress is checked last, so it wins if more than one flag is set. For example, isTop and
	/// isDress together leave only the dress visible.
	/// </summary>
	protected void ConflictTopBottom_Dress(Transform top,Transform bottom,Transform dress,bool isTop,bool isBottom,bool isDress, bool isReset)
	{
		if (isReset) 
		{
			top.gameObject.SetActive(true);
            bottom.gameObject.SetActive(true);
            dress.gameObject.SetActive(false);
		} 
		else 
		{
			if (isTop)
			{
				top.gameObject.SetActive(true);
				bottom.gameObject.SetActive(true);
                dress.gameObject.SetActive(false);
			}	
			
			if (isBottom)
			{
                top.gameObject.SetActive(true);
				bottom.gameObject.SetActive(true);
                dress.gameObject.SetActive(false);
			}	

			if (isDress)
            {
                top.gameObject.SetActive(false);
                bottom.gameObject.SetActive(false);
                dress.gameObject.SetActive(true);
			}	
		}
    }
}
