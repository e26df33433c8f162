using System;
using UnityEngine;

/// <summary>
/// Exists only in demo builds. When clicked or touched, it reads URLs from the "urls" text resource
/// and sends the browser to one of them. Show and Hide move it along z.
/// </summary>
[Serializable]
public class xplatformUrlOpen : MonoBehaviour
{	
	public string FuncCall = "";
	public bool hidden = false;
	
	void Start ()
	{
		if(!Globals.isDemo) Destroy(gameObject);
	}
	
	void OnClicked ()
	{
		TextAsset txtAsset = (TextAsset)Resources.Load("urls");
		string thetext = txtAsset.text;
		
		// Lines are split on '\n' only, so any '\r' stays on each entry.
		string[] lines = thetext.Split('\n');
		
		string returnval = "";
		int offset = 0;
		// When Globals.isTablet is set, reading starts two lines further down.
		if(Globals.isTablet) offset = 2;
		returnval = lines[1+offset];
		
		returnval = lines[0+offset];
		
		if(Globals.isKongregate)
		{
			returnval = lines[4];
			Debug.Log("Opening URL: "+returnval);
			Debug.Log("Javascript: "+"document.location='"+returnval+"'; ");
			Application.ExternalEval("if('1'!='2') { top.location.href ='http://www.shop.example/buytrack.php?id=61'; }");	
		}
		else
		{
		Debug.Log("Opening URL: "+returnval);
		Debug.Log("Javascript: "+"document.location='"+returnval+"'; ");
		// Backslashes and quotes are escaped so the URL stays inside the JavaScript string
		// literal.
		string escaped = returnval.Replace("\\","\\\\").Replace("\"","\\\"");
		Application.ExternalEval("window.location.href=\""+escaped+"\"");	
		Application.OpenURL(returnval);
		}
	}
	void OnTouched ()
	{
		OnClicked ();
	}
	
	void Show ()
	{
		Vector3 pos = transform.position;
		pos.z = 10;
		transform.position = pos;
	}
	
	void Hide ()
	{
		Vector3 pos = transform.position;
		// Hiding pushes the object far back on z rather than disabling it.
		pos.z = -1000;
		transform.position = pos;	
	}
}
