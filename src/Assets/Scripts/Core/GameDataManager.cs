/// <summary>
/// One lazily created shared instance holding two flags, isHomeToMap and isMoreGameBtnClick, that
/// other code sets and reads.
/// </summary>
public class GameDataManager
{
	private static GameDataManager m_instance;

	public bool isHomeToMap;
	public bool isMoreGameBtnClick;

	public static GameDataManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameDataManager();
			}
			return m_instance;
		}
	}
}
