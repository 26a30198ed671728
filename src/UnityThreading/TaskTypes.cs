/*
 * A task-ended callback type and the options for when tasks are reordered.
 */
namespace UnityThreading
{
	public delegate void TaskEndedEventHandler(Task sender);

	public enum TaskSortingSystem
	{
		NeverReorder,
		ReorderWhenAdded,
		ReorderWhenExecuted
	}
}
