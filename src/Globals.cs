using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Globals : MonoBehaviour
{
	//intraverted variables too much data to serializa
	[System.NonSerialized] static public  bool prop = true;
	[System.NonSerialized] static public bool isTablet = true;
	[System.NonSerialized] static public bool rotateCamera;
	[System.NonSerialized] static public float aspect = 1.33333f;
	[System.NonSerialized] static public float FadeOutTime = 0.5f;
	[System.NonSerialized] static public int ScreenWidth;
	[System.NonSerialized] static public int ScreenHeight;
	
	
	public bool TabletBuild;
	public bool DemoBuild;
	public bool UseResourceFileConfig;
	public bool Kongregate;
	public int _targetResolutionWidth = 1024;
	public int _targetResolutionHeight = 768;
	
	[System.NonSerialized] static public int targetResolutionWidth;
	[System.NonSerialized] static public int targetResolutionHeight;
	[System.NonSerialized] static public float VirtualResolutionChange;
	[System.NonSerialized] static public bool isDemo;
	[System.NonSerialized] static public bool isKongregate;
		
	public GameObject PrefabObject;
	
	//set this to force tablet graphics on iPod for debugging
	public bool ForceTabletonIpod;
	
	public bool _NookBuild;
	[System.NonSerialized] static public bool	NookBuild;
	
	public bool _NookForceSmallLevelset;
	[System.NonSerialized] static public bool	NookForceSmallLevelset;
	
	
	public void Start()
	{
		Awake();
	}
	
	public void Awake()
	{
		// Outside the editor the inspector TabletBuild value is ignored and only the checks below
		// can set it.
		if (Application.isEditor == false)//if pc this messes stuff up
			TabletBuild = false;
		
		NookForceSmallLevelset=_NookForceSmallLevelset;
		
		// Frame rate is capped at 120; actual rate still depends on the platform.
		Application.targetFrameRate = 120;
		
		targetResolutionWidth = _targetResolutionWidth;
		targetResolutionHeight = _targetResolutionHeight;
		
		// First- and second-generation iPads always get tablet graphics.
		if ((iPhoneSettings.generation == iPhoneGeneration.iPad1Gen) ||
			(iPhoneSettings.generation == iPhoneGeneration.iPad2Gen))
			TabletBuild = true;
		
		NookBuild = _NookBuild;

		//--- if its a nook isnt a tablet build we need to increase our resolution.
		if(NookBuild && !NookForceSmallLevelset)
			TabletBuild = true;

		// set this to force tablet graphics on
		if(ForceTabletonIpod)
			TabletBuild = true;
		
		// Statics are copied after all overrides; isTablet after the Config resource below.
		isDemo = DemoBuild;
		isKongregate = Kongregate;
		
		if (UseResourceFileConfig) 
		{
			// Assumes a Config text asset exists; the first line "HD" makes a tablet build.
			TextAsset configAsset = (TextAsset)Resources.Load("Config");
			string[] resourceLines = configAsset.text.Split('\n');
			
			if (resourceLines[0] == "HD")
			{
				TabletBuild = true;
				Debug.Log("HD BUILD!!!!");
			}
			else
				Debug.Log("STANDARD BUILD!!!!");
		}
		isTablet = TabletBuild;
		
		//ok first thing we need to fix the viewport to restrain the gameplay to 
		//targetResolution. 768, 1024, 1024, 768
		Camera.main.orthographicSize = .5f;		
		// Portrait screens rotate the camera 90 degrees so gameplay stays landscape; size becomes
		// half the inverse aspect.
		if (Screen.height>Screen.width)
		{
			rotateCamera = true;
			Camera.main.orthographicSize = (1/Camera.main.aspect)/2;//50%
		}
		
		// Width and height are swapped when rotated, so the values below are always landscape.
		if (rotateCamera == true)
		{
			Camera.main.transform.eulerAngles = new Vector3(0,0,90);
			ScreenWidth = Screen.height;
			ScreenHeight = Screen.width;
		}
		else
		{
			ScreenWidth = Screen.width;
			ScreenHeight = Screen.height;
		}
		
		// Example: a 1536-pixel tall landscape screen against target 768 gives 2.
		VirtualResolutionChange = (float)ScreenHeight/(float)targetResolutionHeight;
		aspect = (float)ScreenHeight / (float)ScreenWidth * 2f;
		// Overwrites the line above; aspect ends as width over height, e.g. 1024/768 = 1.333.
		aspect = (float)ScreenWidth/(float)ScreenHeight;
	}
}
