/// <summary>
/// Answers whether a unit may move to or attack a given tile.
/// </summary>
public interface IUnitActionContext
{
	bool canMoveToTile(int desti, int destj);
	bool canAttackTile(int desti, int destj);
}
