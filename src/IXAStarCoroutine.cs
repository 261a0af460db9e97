/*
 * Callbacks for an A* search: move legality, step cost and heuristic between nodes, and
 * notifications when searches finish.
 */
using System.Collections.Generic;

public interface IXAStarCoroutine
{
	bool MovePossible(IXAStarNode iNodeFrom, IXAStarNode iNodeTo);

	float Cost(IXAStarNode iNodeFrom, IXAStarNode iNodeTo);

	float HeuristicValue(IXAStarNode iNodeFrom, IXAStarNode iNodeTo);

	void FindNodeListMovePossibleFinished(List<IXAStarNode> iNodeList);

	void FindPathFinished(XAStarPath path);
}
