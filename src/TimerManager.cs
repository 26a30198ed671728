using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Timer manager.
/// Manages player time and a global game time.  Also manages Timers that the 
/// player wants to register/unregister.
/// </summary>
public class TimerManager : IService, IUpdateableService
{
	/// <summary>
	/// Get the singleton instance of the TimerManager.
	/// </summary>
	public static TimerManager instance{
		// The instance is created on first access.
		get{
			if( _instance == null ) _instance = new TimerManager();
			return _instance;
		}
	}

	private static TimerManager _instance;
	
	//********************** IService methods and variables **********************
	private string _name;
	public string Name{
		get{
			return _name;
		}
		set{
			_name = value;
		}
	}
	//********************** End IService methods and variables **********************

	//********************** Class variables and methods **********************
	// a list of timers that will always be individually updated
	private List<Timer> _realTimers;
	
	// a list of timers that are updated by delta game time
	private List<Timer> _gameTimers;
	
	private double _currentGameTime;
	
	private double _currentRealTime;
	
	// used for slow motion
	private double _gameTimeSpeed;
	
	private double _currentDelta;
	
	// when the last update ran, so a resume can count the time spent in the background
	private System.DateTime _lastUpdateTime;
	


	/// <summary>
	/// Initializes a new instance of the <see cref="TimerManager"/> class.
	/// </summary>
	public TimerManager()
	{
		_realTimers = new List<Timer>();
		
		_gameTimers = new List<Timer>();
		
		_currentGameTime = 0;
		
		_currentRealTime = 0;
		
		// A speed of 1.0 keeps game time equal to real time. With speed 0.5 and a frame delta of
		// 0.02, game timers advance by 0.01.
		_gameTimeSpeed = 1.0;
		
		_currentDelta = 0;
		
		_lastUpdateTime = System.DateTime.UtcNow;
		

	}


	/// <summary>
	/// Gets the delta game time that has happened since the last update.
	/// </summary>
	/// <returns>The delta game time.</returns>
	public double getDeltaGameTime(  )
	{
		// This reads TimeManager.deltaTime live, unlike getDeltaRealTime, which returns the value
		// stored by the last update.
		return TimeManager.deltaTime * _gameTimeSpeed;
	}



	/// <summary>
	/// Gets the delta real time that has happened since the last update.
	/// </summary>
	/// <returns>The delta real time.</returns>
	public double getDeltaRealTime(  )
	{
		// This is the delta stored by the last update call, and 0 before the first one.
		return _currentDelta;
	}
	

	/// <summary>
	/// Registers a timer that will always progress with time.
	/// </summary>
	/// <param name='t'>
	/// The timer to register.
	/// </param>
	public void registerTimerWithRealTime( Timer t )
	{
		_realTimers.Add( t );
	}
	

	/// <summary>
	/// Registers a Timer that will progress with game time.
	/// </summary>
	/// <param name='t'>
	/// The timer to register.
	/// </param>
	public void registerTimerWithGameTime( Timer t )
	{
		_gameTimers.Add( t );
	}
	

	/// <summary>
	/// This method should be called in the game's main Update method.  It gets the delta time.
	/// </summary>
	public void update(  )
	{
		// Real time is not scaled by the game's time scale or pause.
		double deltaTime = RealTime.deltaTime;
		
		_currentRealTime += deltaTime;
		
		// calculate the current game time
		_currentGameTime += getDeltaGameTime();
		
		_currentDelta = deltaTime;
		
		_lastUpdateTime = System.DateTime.UtcNow;
		
		
		// List of timers that will be destroyed
		List<Timer> realTOD = new List<Timer>( );
		
		// update the real timers
		for( int i = 0 ; i < _realTimers.Count; i++ )
		{
			Timer ti = _realTimers[i];
			
			// Count is re-read on each pass, so a timer registered during this loop is updated in
			// the same frame.
			ti.update( getDeltaRealTime() );
			
			if( ti.isReadyToDelete() )
			{
				realTOD.Add( ti );	
			}
		}
		
		
		// List of timers that will be destroyed
		List<Timer> gameTOD = new List<Timer>( );
		
		// update the game timers
		for( int i = 0 ; i < _gameTimers.Count; i++ )
		{
			Timer ti = _gameTimers[i];
			
			ti.update( getDeltaGameTime() );
			
			if( ti.isReadyToDelete() )
			{
				gameTOD.Add( ti );	
			}
		}
		
		// Now delete the timers - doing this so we can loop through
		// all the timers w/o causing list overflow errors (since deleting
		// a timer will modify the lists
		for( int i = 0; i < realTOD.Count; i++ )
		{
			// Registering the same timer twice makes it advance twice per frame. Each registration
			// is queued here and removed separately.
			_realTimers.Remove( realTOD[i] );
		}
		
		realTOD.Clear();
		
		for( int i = 0; i < gameTOD.Count; i++ )
		{
			_gameTimers.Remove( gameTOD[i] );
		}
		
		gameTOD.Clear();
		
	}
		
		

	//------------------------------------------------------------
	//		IUPdateableService methods
	//------------------------------------------------------------
	

	/// <summary>
	/// Does nothing
	/// </summary>
	public void init() {}
	

	/// <summary>
	/// Does nothing.
	/// </summary>
	public void onRemove() {}
	

	/// <summary>
	/// Cleans up lists of timers.
	/// </summary>
	public void cleanUp()
	{
		// Timers are dropped without being notified, and the clocks and speed are not reset.
		_realTimers.Clear();
		_gameTimers.Clear();
	}
	


	/// <summary>
	/// Runs timer updates to take into account background time.
	/// </summary>
	public void onResumeFromBackground()
	{
		// Only opted-in real timers are advanced here, by the time since the last update.
		// Game timers are not touched.
		double backgroundTime = (System.DateTime.UtcNow - _lastUpdateTime).TotalSeconds;
		for( int i = 0 ; i < _realTimers.Count; i++ )
		{
			Timer ti = _realTimers[i];
			
			if( ti.isIncludingBackgroundTime() )
			{
				ti.update( backgroundTime );
			}
		}
	}





	
	/// <summary>
	/// Gets the time manager.
	/// </summary>
	/// <returns>
	/// The time manager.
	/// </returns>
	public static TimerManager GetTimeManager()
	{
		return TimerManager.instance;
	}
	//********************** End Class variables and methods **********************
}
