/// <summary>
/// A named service lifecycle; IUpdateableService adds a per-tick update call.
/// </summary>
public interface IService
{
	void init();
	void onRemove();
	void cleanUp();
	string Name { get; set; }
	void onResumeFromBackground();
}

public interface IUpdateableService : IService
{
	void update();
}
