/// <summary>
/// Mutable holder that broadcast receivers fill with a transition time in seconds.
/// </summary>
public class TransitionTimeArgs
{
	public TransitionTimeArgs ()
	{ 
	}
	
	public float time;
}
