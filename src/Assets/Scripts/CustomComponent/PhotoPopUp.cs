using UnityEngine;

// The camera button's popup (MenuController, TopRightButtonController): it opens and its close button closes it;
// this game takes its photos in the LA salon's own popup (Lv7PhotoPopUp).
public class PhotoPopUp : BasePopUp
{
}
