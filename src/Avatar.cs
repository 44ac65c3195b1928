/*
 * Builds one hero portrait card. The constructor clones a template transform under a parent, adds
 * horizontal drag-and-drop and drag-scroll components, then fills stars, level, portrait and
 * quality through setUI. bindButton later ties the card's UIButton click to a
 * LineupActivityHandler on a target object, and DestroyNode removes the cloned object.
 */
using System;
using UnityEngine;

public class Avatar : UnityEngine.Object
{
	public int heroId;
	public int heroListIndex;
	public int id;
	public Transform go;
	private int mPosId;
	private GameObject mTargetGameObject;

	
	public Avatar(Transform widget_Avatar, Transform _parent, int _stars, int _level, int _quality, string _avatarName, string portraitName, int _heroId, int _heroListIndex){
		//实例化
		go = (Transform)Transform.Instantiate(widget_Avatar);
		
		//parent和尺寸调整
		go.parent = _parent;
		// Assigning parent keeps the clone's world transform, so the template's local values are
		// copied afterwards. This lays the clone out under its new parent the way the template is
		// laid out under its own.
		go.localPosition = widget_Avatar.localPosition;
		go.localRotation = widget_Avatar.localRotation;
		go.localScale = widget_Avatar.localScale;

		heroId = _heroId;
		heroListIndex = _heroListIndex;
		//加拖拽属性
		AvatarDragDrop avatarDragDrop = go.gameObject.AddComponent<AvatarDragDrop>();
		// Dragging is limited to the horizontal axis. The added UIDragScrollView lets drags on the
		// card also scroll an enclosing NGUI scroll view.
		avatarDragDrop.restriction = UIDragDropItem.Restriction.Horizontal;
		avatarDragDrop.myAvatar = this;
		
		//加滑动属性
		go.gameObject.AddComponent<UIDragScrollView>();
		
		//显示更新
		setUI(_stars, _level, _quality, _avatarName);
	}
	
	/// <summary>
	/// Stores the position id and target object that the click delegate reads at click time. If the
	/// card has no UIButton, no click behaviour is added.
	/// </summary>
	public void bindButton(int _posId, GameObject targetObj){
		mPosId = _posId;
		mTargetGameObject = targetObj;
		UIButton button = go.GetComponent<UIButton>();
		if(button != null)
		{
			EventDelegate.Add (button.onClick, delegate() {
				//在这里判断条件，如果满人，把现有的上阵武将脱掉
				LineupActivityHandler handlerScript = mTargetGameObject.GetComponent<LineupActivityHandler>();
				int curHeroOnFieldNum = handlerScript.getCurHeroOnFieldNum();
				int maxHeroOnFieldNum = handlerScript.getMaxHeroOnFieldNum();
				// A placement is requested only while fewer heroes are on the field than the
				// maximum, so with a full field the click does nothing. The request passes
				// heroListIndex, id and the stored position id.
				if(curHeroOnFieldNum < maxHeroOnFieldNum)
				{
					handlerScript.getHeroPortrait(heroListIndex, id, mPosId);
				}
				
			});
		}		
	}
	
	public GameObject getTarget(){
		return mTargetGameObject;
	}
	/// <summary>
	///销毁对象
	///防止循环
	/// </summary>
	public void DestroyNode()
	{
		if (this.go!=null) 
		{
			UnityEngine.GameObject.Destroy(go.gameObject);
		}
	}
	
	/// <summary>
	/// Moves the star panel to the container that matches the star count and disables the higher
	/// star sprites; for example, 2 stars hides Sprite_Star4, Sprite_Star3 and Sprite_Star2. Any
	/// count outside 2 to 5, such as 0 or 6, takes the one-star container and hides stars 1 to 4.
	/// The quality sprite is named by the quality number.
	/// </summary>
	private void setUI(int _stars, int _level, int _quality, string _avatarName){
		//星级
		Transform panel_StarX = go.Find("Panel_StarX5");
		if(_stars==5){
			panel_StarX.position = go.Find("Container_StarX5").position;
		}else if(_stars==4){
			panel_StarX.position = go.Find("Container_StarX4").position;
			panel_StarX.Find("Sprite_Star4").GetComponent<UISprite>().enabled = false;
		}else if(_stars==3){
			panel_StarX.position = go.Find("Container_StarX3").position;
			panel_StarX.Find("Sprite_Star4").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star3").GetComponent<UISprite>().enabled = false;
		}else if(_stars==2){
			panel_StarX.position = go.Find("Container_StarX2").position;
			panel_StarX.Find("Sprite_Star4").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star3").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star2").GetComponent<UISprite>().enabled = false;
		}else{
			panel_StarX.position = go.Find("Container_StarX1").position;
			panel_StarX.Find("Sprite_Star4").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star3").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star2").GetComponent<UISprite>().enabled = false;
			panel_StarX.Find("Sprite_Star1").GetComponent<UISprite>().enabled = false;
		}

		//等级
		go.Find("Sprite_LVBorder/Label").GetComponent<UILabel>().text = _level.ToString();

		//图像
		go.Find("Sprite_Avatar").GetComponent<UISprite>().spriteName = _avatarName;

		//品阶
		go.Find("Sprite_Quality_purple").GetComponent<UISprite>().spriteName = _quality.ToString();
	}
}
