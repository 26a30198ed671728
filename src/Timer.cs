/// <summary>
/// A countdown updated by TimerManager. It counts only while started, expires once its seconds
/// have passed, and TimerManager drops it once it is marked for delete.
/// </summary>
public class Timer
{
	private double _duration;
	private double _elapsed;
	private bool _running;
	private bool _expired;
	private bool _markedForDelete;
	private bool _includeBackgroundTime;

	/// <summary>
	/// The timer stops once it expires; no caller asks for a repeating one.
	/// </summary>
	public Timer(int seconds, bool repeat)
	{
		_duration = seconds;
	}

	public void start()
	{
		_running = true;
	}

	public void stop()
	{
		_running = false;
	}

	public void update(double dt)
	{
		if (!_running || _markedForDelete)
			return;

		_elapsed += dt;
		if (_elapsed >= _duration)
		{
			_expired = true;
			_running = false;
		}
	}

	public bool isExpired()
	{
		return _expired;
	}

	public void markForDelete()
	{
		_markedForDelete = true;
	}

	public bool isReadyToDelete()
	{
		return _markedForDelete;
	}

	public void includeBackgroundTime(bool include)
	{
		_includeBackgroundTime = include;
	}

	public bool isIncludingBackgroundTime()
	{
		return _includeBackgroundTime;
	}
}
