/*
 * Rebuilds a route from a search node's parent chain and exposes the route's nodes and total cost.
 */
using System.Collections.Generic;

public class XAStarPath {
	public List<IXAStarNode> iNodeList { get; private set; }
	public float cost;

	public XAStarPath(XAStarNode nodeDestination) {
		XAStarNode node = nodeDestination;
		// The destination's G is the total cost of the whole route.
		cost = nodeDestination.Cost_G;
		iNodeList = new List<IXAStarNode>();

		// The do-while keeps the destination even when it has no parent, which gives a one-node
		// path.
		do {
			iNodeList.AddAtBeginPosition(node.iNode);
			node = node.parent;
		} while (node != null);
	}

	public int NodeCount() {
		return iNodeList.Count;
	}

	public IXAStarNode Node(int nodeIndex) {
		return iNodeList[nodeIndex];
	}

	public List<T> GetPathList<T>() where T : IXAStarNode {
		List<T> pathList = new List<T>();
		foreach (IXAStarNode iNode in iNodeList) {
			// Each cast throws InvalidCastException if a node is not a T.
			pathList.Add((T)iNode);
		}
		return pathList;
	}
}
