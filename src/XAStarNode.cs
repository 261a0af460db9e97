/// <summary>
/// Per-search record of a graph node with its G cost, F cost and predecessor.
/// </summary>
public class XAStarNode {
	public XAStarNode parent;
	public IXAStarNode iNode;
	public float Cost_G;
	public float Cost_F;

	public XAStarNode() {
	}
}
