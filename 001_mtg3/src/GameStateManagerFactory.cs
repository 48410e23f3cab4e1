/// <summary>
/// Static slot for one IGameStateManager; reading it yields null until something assigns it.
/// </summary>
public class GameStateManagerFactory
{
	private static IGameStateManager _instance;

	public static IGameStateManager instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}
			
			return null;
		}
		set {_instance = value;}
	}
}
