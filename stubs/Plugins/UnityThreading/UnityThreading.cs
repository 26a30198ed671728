// Stand-in for the UnityThreading plug-in: Dispatch runs the action on a worker thread.
using System;

namespace UnityThreading
{
	public class Task
	{
		internal Task(System.Threading.Tasks.Task work) { }
	}

	public class TaskDistributor
	{
		public Task Dispatch(Action action)
		{
			return new Task(System.Threading.Tasks.Task.Run(() =>
			{
				try { action(); }
				catch (Exception e) { UnityEngine.Debug.LogException(e); }
			}));
		}
	}
}

public static class UnityThreadHelper
{
	public static readonly UnityThreading.TaskDistributor TaskDistributor = new UnityThreading.TaskDistributor();
}
