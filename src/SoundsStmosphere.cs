/// <summary>
/// A shared instance whose CloseBusDoor plays the CloseBusDoor sound.
/// </summary>
public class SoundsStmosphere
{
	public static SoundsStmosphere Instance = new SoundsStmosphere();

	public void CloseBusDoor()
	{
		MasterAudio.PlaySound("CloseBusDoor");
	}
}
