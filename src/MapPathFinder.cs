/*
 * Finds routes between castles through the XAStarCoroutine singleton, with this object as its
 * callback. The public methods store the start castle and the own-kingdom flag in fields that
 * MovePossible reads. The finished callbacks put their results in pathFound or nodeListFound,
 * which the public methods then read back. Every step costs 1 and the heuristic is 0, so a path
 * found has the fewest possible castles.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPathFinder : XMonoObject, IXAStarCoroutine
{
	public static MapPathFinder Current;

	const float MaxSearchTimePerFrame = 0.1f;

	CastleInfo castleBegin;
	bool throughOwnKingdomOnly;
	XAStarPath pathFound;
	List<IXAStarNode> nodeListFound;

	protected override void OnAwake()
	{
		base.OnAwake();
		Current = this;
	}

	#region Search
	// the search ends within the call: XAStarCoroutine yields only when a frame's search time is over
	public List<CastleInfo> FindPath(CastleInfo castleBegin, CastleInfo castleDestination, bool throughOwnKingdomOnly)
	{
		this.castleBegin = castleBegin;
		this.throughOwnKingdomOnly = throughOwnKingdomOnly;
		// Cleared so that a search finding no path returns null instead of an earlier result.
		pathFound = null;
		XSingletonMonoObject<XAStarCoroutine>.Instance.FindPath(this, castleBegin, castleDestination, MaxSearchTimePerFrame);
		if (pathFound == null)
		{
			return null;
		}
		return pathFound.GetPathList<CastleInfo>();
	}

	// path length counts the castles of the path, both ends included
	public List<CastleInfo> CreateCastleListWithinPathLength(CastleInfo castleBegin, List<CastleInfo> castleCandidatesList, int maxPathLength, bool throughOwnKingdomOnly, float maxSearchTimePerFrame)
	{
		this.castleBegin = castleBegin;
		this.throughOwnKingdomOnly = throughOwnKingdomOnly;
		nodeListFound = new List<IXAStarNode>();
		// Converts a castle count into a move count. A maxPathLength of 3 allows 2 moves.
		XSingletonMonoObject<XAStarCoroutine>.Instance.FindNodeListMovePossible(this, castleBegin, maxSearchTimePerFrame, maxPathLength - 1);
		List<CastleInfo> result = new List<CastleInfo>();
		// The result keeps the order of the candidate list and drops candidates the search did not
		// reach.
		foreach (CastleInfo castleInfo in castleCandidatesList)
		{
			if (nodeListFound.Contains(castleInfo))
			{
				result.Add(castleInfo);
			}
		}
		return result;
	}
	#endregion

	#region IXAStarCoroutine
	public bool MovePossible(IXAStarNode iNodeFrom, IXAStarNode iNodeTo)
	{
		// When the search is restricted, each castle entered must share its lord with the start
		// castle. Otherwise every move is allowed.
		return !throughOwnKingdomOnly || ((CastleInfo)iNodeTo).heroLordIdentifier == castleBegin.heroLordIdentifier;
	}

	public float Cost(IXAStarNode iNodeFrom, IXAStarNode iNodeTo)
	{
		return 1f;
	}

	public float HeuristicValue(IXAStarNode iNodeFrom, IXAStarNode iNodeTo)
	{
		return 0f;
	}

	public void FindNodeListMovePossibleFinished(List<IXAStarNode> iNodeList)
	{
		nodeListFound = iNodeList;
	}

	public void FindPathFinished(XAStarPath path)
	{
		pathFound = path;
	}
	#endregion
}
