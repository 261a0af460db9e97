/*
 * A node of an A* graph, which reports the nodes linked to it.
 */
using System.Collections.Generic;

public interface IXAStarNode
{
	List<IXAStarNode> IXAStarNode_LinkedNodeList();
}
