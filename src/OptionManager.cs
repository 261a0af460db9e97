/*
 * Keeps the user options as one persistent singleton: the AI animation toggles for each side, an
 * AI animation speed, sound, and a donated flag. On awake it loads them from the save file, or
 * sets defaults when there is no file. Save and Load write and read the same fixed sequence of
 * fields, so their order must stay matched. Setting the donated flag saves at once, then closes or
 * starts the interstitial ad.
 */
using UnityEngine;

public class OptionManager : XSingletonMonoObject<OptionManager>
{
	public bool playerAIAnimation;

	public bool enemyAIAnimation;

	public int aiAnimationSpeed;

	public bool sound;

	public bool donated;



	protected override void OnAwake()
	{
		base.OnAwake();

		if(SaveFileExists())
		{
			Load();
		}
		else
		{
			playerAIAnimation = true;
			enemyAIAnimation = true;
			// The default speed is the midpoint of the range: (1 + 5) / 2 = 3.
			aiAnimationSpeed = (AIAnimationSpeedMin()+AIAnimationSpeedMax())/2;
			sound = true;
			donated = false;
		}
	}

	static int SaveFileVersion = 3;
	public void Save()
	{
		var stream = new XMemoryStream();
		stream.Write(SaveFileVersion);
		stream.Write(playerAIAnimation);
		stream.Write(enemyAIAnimation);
		stream.Write(aiAnimationSpeed);
		stream.Write(sound);
		stream.Write(donated);
		
		// Writing left the position at the end, so it is rewound to the start before the stream is
		// handed over.
		stream.Position = 0;

		if(SaveFileExists())
		{
			SaveFileRemove();
		}
		
		XPersistentDataManager.Save(stream, FileName());
	}

	public void Load()
	{
		var stream = XPersistentDataManager.Load(FileName());
		// The version is read first to move past it; the fields follow in exactly the order Save
		// writes them.
		int version = stream.ReadInt();
		playerAIAnimation = stream.ReadBool();
		enemyAIAnimation = stream.ReadBool();
		aiAnimationSpeed = stream.ReadInt();
		sound = stream.ReadBool();
		donated = stream.ReadBool();
	}
	
	string FileName()
	{
		return "GameData.dat";
	}
	
	public bool SaveFileExists()
	{
		return XPersistentDataManager.Exists(FileName());
	}
	
	public void SaveFileRemove()
	{
		XPersistentDataManager.Remove(FileName());
	}

	public int AIAnimationSpeedMin()
	{
		return 1;
	}

	public int AIAnimationSpeedMax()
	{
		return 5;
	}

	public void Donated(bool flag)
	{
		donated = flag;
		Save();

		if(flag)
		{
			XSingletonMonoObject<XAdmobInterstitial>.Instance.Close();
		}
		else
		{
			AwakeAdmob();
		}
	}

	public void AwakeAdmob()
	{
		Debug.Log("Awake admob");
		// The ad is started only when the user hasn't donated, so Donated(false) restarts it but a
		// donated user never sees it.
		if(!donated)
		{
			Debug.Log("Awake admob success");
			XSingletonMonoObject<XAdmobInterstitial>.Instance.CallAwake("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		}
	}
}
