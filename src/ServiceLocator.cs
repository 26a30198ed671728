using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the game's services by name, initialises them together and ticks the updateable ones
/// every frame. It lives across level loads.
/// </summary>
public class ServiceLocator : MonoBehaviour
{
	private Dictionary<string, IService> _services = new Dictionary<string, IService>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void addService(IService service, string name)
	{
		service.Name = name;
		_services[name] = service;
	}

	/// <summary>
	/// Called once every service is added, so each can find the others.
	/// </summary>
	public void initServices()
	{
		foreach (IService service in new List<IService>(_services.Values))
		{
			service.init();
		}
	}

	void Update()
	{
		foreach (IService service in new List<IService>(_services.Values))
		{
			IUpdateableService updateable = service as IUpdateableService;
			if (updateable != null)
			{
				updateable.update();
			}
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			foreach (IService service in new List<IService>(_services.Values))
			{
				service.onResumeFromBackground();
			}
		}
	}

	void OnDestroy()
	{
		foreach (IService service in _services.Values)
		{
			service.onRemove();
			service.cleanUp();
		}
		_services.Clear();
	}
}
