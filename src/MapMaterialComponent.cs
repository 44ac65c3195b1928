/*
 * Shows a map image, chosen by map id, on this object's UITexture.
 */
using UnityEngine;

public class MapMaterialComponent : MonoBehaviour {
	
	private UITexture AvatorTexture;
	
	public int MapId;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetMapId(int _MapId)
	{
		// The first call fetches the UITexture and gives it the MapMask material, so callers need
		// no separate setup step.
		if(AvatorTexture == null)
		{
			AvatorTexture = this.GetComponent<UITexture>();
			AvatorTexture.material = GameTools.LoadMaterial("MapMask");	
		}
		
		// Id 0 clears the image, and repeating the current id skips the resource request.
		if(_MapId == 0)
		{
			AvatorTexture.mainTexture = null;
			MapId = 0;
			return;
		}
	
		if(_MapId == MapId)
		{
			return;
		}
		
		MapId = _MapId;
		
		Texture mapTexture = ResManager.GetInstance().ReqUiTexture(MapId.ToString());
		AvatorTexture.mainTexture = mapTexture;
	}
}
