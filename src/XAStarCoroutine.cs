/*
 * Runs A*-style searches over IXAStarNode graphs as Unity coroutines, spreading the work over
 * frames under a per-frame real-time budget. One search collects the nodes reachable from a start
 * within a cost limit, and the other finds the cheapest path to a destination. Both keep their
 * open, closed and total collections in shared fields, which ResetDataDictionary rebuilds at the
 * start of each search, so only one search should run at a time. The IXAStarCoroutine delegator
 * decides which moves are allowed, what they cost and the heuristic, and receives the result
 * through its Finished callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XAStarCoroutine : XSingletonMonoObject<XAStarCoroutine> {
	private IXAStarCoroutine delegator;
	private IXAStarNode iNodeDestination;

	/// <summary>
	/// Open list ordered by F through the ascending comparer, so index 0 always holds the cheapest
	/// candidate.
	/// </summary>
	private SortedList<float, XAStarNode> nodeListOpenedKeyCost;
	/// <summary>
	/// The same open nodes keyed by graph node, for fast membership checks; it must stay in step
	/// with nodeListOpenedKeyCost.
	/// </summary>
	private Dictionary<IXAStarNode, XAStarNode> nodeListOpenedKeyINode;
	/// <summary>
	/// Nodes already expanded; a node leaves this set again when a cheaper route to it is found.
	/// </summary>
	private Dictionary<IXAStarNode, XAStarNode> nodeDictionaryClosed;
	/// <summary>
	/// Every node reached in the current search, so each graph node has one XAStarNode record whose
	/// costs and parent are updated in place.
	/// </summary>
	private Dictionary<IXAStarNode, XAStarNode> nodeDictionaryTotal;

	private void NodeListOpened_Reset() {
		nodeListOpenedKeyCost = new SortedList<float, XAStarNode>(new XComparerFloatAscendingOrder());
		nodeListOpenedKeyINode = new Dictionary<IXAStarNode, XAStarNode>();
	}

	private void NodeListOpened_Add(XAStarNode node) {
		nodeListOpenedKeyCost.Add(node.Cost_F, node);
		nodeListOpenedKeyINode.Add(node.iNode, node);
	}

	/// <summary>
	/// Pops the cheapest open node from both open collections; callers check the count first,
	/// because Values[0] throws on an empty list.
	/// </summary>
	private XAStarNode NodeListOpened_GetBestNodeAndRemove() {
		XAStarNode node = nodeListOpenedKeyCost.Values[0];
		nodeListOpenedKeyCost.RemoveAt(0);
		nodeListOpenedKeyINode.Remove(node.iNode);
		return node;
	}

	private bool NodeListOpened_Exists(IXAStarNode iNode) {
		return nodeListOpenedKeyINode.ContainsKey(iNode);
	}

	private int NodeListOpened_Count() {
		return nodeListOpenedKeyINode.Count;
	}

	private void ResetDataDictionary() {
		NodeListOpened_Reset();
		nodeDictionaryClosed = new Dictionary<IXAStarNode, XAStarNode>();
		nodeDictionaryTotal = new Dictionary<IXAStarNode, XAStarNode>();
	}

	/// <summary>
	/// The arguments are boxed into the coroutine's params array and unpacked there by position, so
	/// their order must match.
	/// </summary>
	public void FindNodeListMovePossible(IXAStarCoroutine delegator, IXAStarNode iNodeBegin,
		float maxSearchTimePerFrame, int maxCost) {
		StartCoroutine(FindNodeListMovePossibleCoroutine(delegator, iNodeBegin, maxSearchTimePerFrame, maxCost));
	}

	IEnumerator FindNodeListMovePossibleCoroutine(params object[] parameters) {
		IXAStarCoroutine delegator = (IXAStarCoroutine)parameters[0];
		IXAStarNode iNodeBegin = (IXAStarNode)parameters[1];
		float maxSearchTimePerFrame = (float)parameters[2];
		int maxCost = (int)parameters[3];
		XAStarNode nodeBest = new XAStarNode();
		float searchBeginTime = Time.realtimeSinceStartup;
		// Holds every node given a G cost within maxCost, keyed by graph node so that repeats are
		// stored once.
		Dictionary<IXAStarNode, XAStarNode> availableNode = new Dictionary<IXAStarNode, XAStarNode>();

		this.delegator = delegator;

		ResetDataDictionary();

		// Setup first node
		nodeBest.iNode = iNodeBegin;
		nodeBest.Cost_G = 0f;
		// There is no destination here, so F starts equal to G with no heuristic term.
		nodeBest.Cost_F = nodeBest.Cost_G + 0f;
		nodeBest.parent = null;

		// Add first node to collection
		nodeDictionaryTotal.Add(nodeBest.iNode, nodeBest);
		NodeListOpened_Add(nodeBest);

		while (NodeListOpened_Count() > 0) {
			// timeover -> Wait next frame
			if (Time.realtimeSinceStartup - searchBeginTime >= maxSearchTimePerFrame) {
				Debug.Log("Timeover");
				yield return null;
				searchBeginTime = Time.realtimeSinceStartup;
			}

			// Get the best node and move it
			nodeBest = NodeListOpened_GetBestNodeAndRemove();

			List<IXAStarNode> iLinkedNodeList = nodeBest.iNode.IXAStarNode_LinkedNodeList();
			foreach (IXAStarNode iNodeLinked in iLinkedNodeList) {
				if (!this.delegator.MovePossible(nodeBest.iNode, iNodeLinked)) {
					continue;
				}

				// G accumulates along the parent chain; for example, with maxCost 5 a step costing
				// 3 gives G 3 and is kept, while a further step costing 4 gives G 7 and is skipped
				// below.
				float newCostG = nodeBest.Cost_G + this.delegator.Cost(nodeBest.iNode, iNodeLinked);
				float newCostH = this.delegator.HeuristicValue(nodeBest.iNode, iNodeLinked);
				float newCostF = newCostG + newCostH;

				// Unlike FindPathCoroutine, this limit applies for any maxCost, including zero or
				// negative values.
				if (newCostG > maxCost) {
					continue;
				}

				XAStarNode nodeLinked;
				// A node reached before is updated only when the new route gives a strictly lower
				// F.
				if (nodeDictionaryTotal.ContainsKey(iNodeLinked)) {
					nodeLinked = nodeDictionaryTotal[iNodeLinked];
					if (newCostF >= nodeLinked.Cost_F) {
						continue;
					}
				}
				else {
					nodeLinked = new XAStarNode();
					nodeLinked.iNode = iNodeLinked;
					nodeDictionaryTotal.Add(iNodeLinked, nodeLinked);
				}

				nodeLinked.Cost_G = newCostG;
				nodeLinked.Cost_F = newCostF;
				nodeLinked.parent = nodeBest;

				if (!availableNode.ContainsKey(nodeLinked.iNode)) {
					availableNode.Add(nodeLinked.iNode, nodeLinked);
				}

				// Remove iNodeLinked if it exists in nodeDictionClosed
				if (nodeDictionaryClosed.ContainsKey(iNodeLinked)) {
					// An improved node must be expanded again so that its cheaper G reaches its
					// own neighbours.
					nodeDictionaryClosed.Remove(iNodeLinked);
				}

				// Add iNodeLInked if it do not exists in nodeListOpened
				if (!NodeListOpened_Exists(iNodeLinked)) {
					NodeListOpened_Add(nodeLinked);
				}
			}

			nodeDictionaryClosed.Add(nodeBest.iNode, nodeBest);
		}

		// Search is finished
		this.delegator.FindNodeListMovePossibleFinished(availableNode.KeysToList());
	}

	public void FindPath(IXAStarCoroutine delegator, IXAStarNode iNodeBegin, IXAStarNode iNodeDestination,
		float maxSearchTimePerFrame) {
		// A maxCost of -1 turns the limit off, because FindPathCoroutine applies it only when
		// maxCost is above zero.
		FindPath(delegator, iNodeBegin, iNodeDestination, maxSearchTimePerFrame, -1);
	}

	public void FindPath(IXAStarCoroutine delegator, IXAStarNode iNodeBegin, IXAStarNode iNodeDestination,
		float maxSearchTimePerFrame, int maxCost) {
		StartCoroutine(FindPathCoroutine(delegator, iNodeBegin, iNodeDestination, maxSearchTimePerFrame, maxCost));
	}

	IEnumerator FindPathCoroutine(params object[] parameters) {
		IXAStarCoroutine delegator = (IXAStarCoroutine)parameters[0];
		IXAStarNode iNodeBegin = (IXAStarNode)parameters[1];
		IXAStarNode iNodeDestination = (IXAStarNode)parameters[2];
		float maxSearchTimePerFrame = (float)parameters[3];
		int maxCost = (int)parameters[4];
		XAStarNode nodeBest = new XAStarNode();
		// Stays null, and is reported as null, when the open list empties without reaching the
		// destination.
		XAStarPath path = null;
		float searchBeginTime = Time.realtimeSinceStartup;
		this.delegator = delegator;
		this.iNodeDestination = iNodeDestination;

		ResetDataDictionary();

		// Setup first node
		nodeBest.iNode = iNodeBegin;
		nodeBest.Cost_G = 0f;
		// F starts as the heuristic estimate from the start to the destination.
		nodeBest.Cost_F = nodeBest.Cost_G + delegator.HeuristicValue(iNodeBegin, iNodeDestination);
		nodeBest.parent = null;

		// Add first node to collection
		nodeDictionaryTotal.Add(nodeBest.iNode, nodeBest);
		NodeListOpened_Add(nodeBest);

		while (NodeListOpened_Count() > 0) {
			// 시간초과 처리
			if (Time.realtimeSinceStartup - searchBeginTime >= maxSearchTimePerFrame) {
				Debug.Log("Timeover");
				yield return null;
				searchBeginTime = Time.realtimeSinceStartup;
			}
			// Get the best node and move it
			nodeBest = NodeListOpened_GetBestNodeAndRemove();
			// If destionation node, stop loop
			if (nodeBest.iNode == iNodeDestination) {
				// The search stops when the destination is popped rather than when it is first
				// discovered, so it is taken at its lowest F; == on interface references compares
				// object identity.
				path = new XAStarPath(nodeBest);
				break;
			}

			List<IXAStarNode> iLinkedNodeList = nodeBest.iNode.IXAStarNode_LinkedNodeList();
			foreach (IXAStarNode iNodeLinked in iLinkedNodeList) {
				if (!this.delegator.MovePossible(nodeBest.iNode, iNodeLinked)) {
					continue;
				}

				float newCostG = nodeBest.Cost_G + this.delegator.Cost(nodeBest.iNode, iNodeLinked);
				// The heuristic is measured from the neighbour to the destination and is added to
				// G to rank the neighbour in the open list.
				float newCostH = this.delegator.HeuristicValue(iNodeLinked, this.iNodeDestination);
				float newCostF = newCostG + newCostH;

				if (maxCost > 0 && newCostG > maxCost) {
					continue;
				}

				XAStarNode nodeLinked;
				if (nodeDictionaryTotal.ContainsKey(iNodeLinked)) {
					nodeLinked = nodeDictionaryTotal[iNodeLinked];
					if (newCostF >= nodeLinked.Cost_F) {
						continue;
					}
				}
				else {
					nodeLinked = new XAStarNode();
					nodeLinked.iNode = iNodeLinked;
					nodeDictionaryTotal.Add(iNodeLinked, nodeLinked);
				}

				nodeLinked.Cost_G = newCostG;
				nodeLinked.Cost_F = newCostF;
				nodeLinked.parent = nodeBest;

				// Remove iNodeLinked if it exists in nodeDictionClosed
				if (nodeDictionaryClosed.ContainsKey(iNodeLinked)) {
					nodeDictionaryClosed.Remove(iNodeLinked);
				}

				// Add iNodeLInked to nodeListOpened, again under its new cost if it already exists there
				if (NodeListOpened_Exists(iNodeLinked)) {
					// The node still sits in the cost-sorted list under its old F, so it is
					// removed by value here and re-added below under its new key.
					nodeListOpenedKeyCost.RemoveAt(nodeListOpenedKeyCost.IndexOfValue(nodeLinked));
					nodeListOpenedKeyINode.Remove(iNodeLinked);
				}
				NodeListOpened_Add(nodeLinked);
			}

			nodeDictionaryClosed.Add(nodeBest.iNode, nodeBest);
		}

		// Search is finished
		this.delegator.FindPathFinished(path);
	}
}
