/// <summary>
/// Implementers report their context type as a string through the single getContextType method.
/// </summary>
public interface ActionContext
{
	string getContextType();
}
