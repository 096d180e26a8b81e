/// <summary>
/// One entry of Levels.json; state and starNum come from the saved prefs.
/// </summary>
public class Level {
	public enum State {
		Lock,
		UnLock,
		Complete,
		Challenge,
		Survival,
	}

	public int index;
	public string title;
	public string content;
	public int targetEnemy;
	public int PassageReward;
	public int FirstPassageReward;
	public int starNum;
	public State state;
}
