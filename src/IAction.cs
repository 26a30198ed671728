/// <summary>
/// A game action that validates, applies and undoes itself on a GameState and can serialize itself.
/// </summary>
public interface IAction
{
	bool isValid(GameState gs);
	void apply(GameState gs);
	void undo(GameState gs);
	bool isUndoable();
	bool isSerializable();
	string serialize();
	string getName();
	bool isVisible(GameState gs);
	bool canAlterVisibility();
	void getFocalPoint(GameState gs, out int ix, out int iy);
}
