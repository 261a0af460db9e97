using UnityEngine;

public class OtherLordInfoCardController : LordInfoCardController
{
	public static new OtherLordInfoCardController Current;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;
	}

	#endregion

	// lordIdentifier : the lord shown, viewerLordIdentifier : the lord whose friendship and alliance with him are shown
	public void Open(int lordIdentifier, int viewerLordIdentifier)
	{
		OpenLord(lordIdentifier);

		PoliticsInfo politicsInfo = MapController.Current.gameInfo.GetLordInfo(viewerLordIdentifier).GetPoliticsInfo(lordIdentifier);

		SetText("TextFriendship", politicsInfo.friendship.ToString());
		SetText("TextAlliance", politicsInfo.remainingAlliance > 0 ? politicsInfo.remainingAlliance + " months" : "None");
	}
}
