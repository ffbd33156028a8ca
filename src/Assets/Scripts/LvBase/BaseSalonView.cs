// A salon level's view: the model and the work on her.
public class BaseSalonView : BaseView
{
	public void Init()
	{
		OnInit();
	}

	public virtual void OnInit()
	{
	}

	public virtual void OnStart()
	{
	}
}
