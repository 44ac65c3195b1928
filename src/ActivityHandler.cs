using UnityEngine;

/// <summary>
/// 活动处理类:由于之前的view被重构成prefab,活动进入网络获取数据-->绑定--->显示界面
/// </summary>
public class ActivityHandler : MonoBehaviour
{
	public string activityModel;

	string playerName;
	string playerAvatarName;
	int playerLevel;
	int playerVipLevel;
	float maxPlayerExp;
	float curPlayerExp;
	int playerCoin;
	int playerMoney;
	int maxStamina;
	int curStamina;

	//安全再进,防止出现多层重复问题
	public static bool IsMainInit = false;
	// Use this for initialization
	void Start ()
	{//主城里使用消息
		// The static flag makes this a single persistent instance across scene loads; any later
		// copy destroys itself.
		if (!IsMainInit) 
		{
			IsMainInit=true;

			GameObject rootObj = GameObject.Find ("UIRoot");
			// Kept alive across scenes so the main UI root setup is not redone.
			DontDestroyOnLoad (gameObject);

			CPanelManager.Instance.SetMainRoot (rootObj);
			CPanelManager.Instance.setRoot (null);

			//显示主界面
			UIManager.GetInstance().SendNotification (activityModel, "SHOW_VIEW");
			UIManager.GetInstance().NoticeLayer = GameObject.Find("NoticeLayer");
			UIManager.GetInstance().TipsLayer = GameObject.Find ("TipsLayer");

			// Reports entry to the game with the player name through the same channel as the
			// tutorial logs.
			string operationstr = "guide:EnterGame:" + Leader.Instance.PlayerName;
			
			UIManager.GetInstance().SendNewHandOperationData(operationstr);//新手流畅数据发送

		} else {
			Destroy(gameObject);
		}

		maxStamina = 107;
		curStamina = 23;

	}

	// Update is called once per frame
	void Update ()
	{
		
	}
	/// <summary>
	/// 获取玩家经验进度条
	/// </summary>
	/// <returns>The player exp.</returns>
	public float getPlayerExp ()
	{
		curPlayerExp = 17;
		maxPlayerExp = 135;

		return curPlayerExp/maxPlayerExp;
	}
	/// <summary>
	/// 获取玩家名
	/// 
	/// </summary>
	/// <returns>The player name.</returns>
	public string getPlayerName()
	{
		playerName = "king";
		
		return playerName;
	}
	/// <summary>
	/// 获取玩家等级
	/// </summary>
	/// <returns>The player level.</returns>
	public string getPlayerLevel()
	{
		playerLevel = 47;
		return "Lv. "+playerLevel;
	}
	/// <summary>
	/// 获取玩家vip等级
	/// </summary>
	/// <returns>The player vip level.</returns>
	public int getPlayerVipLevel()
	{
		playerVipLevel = 6;
		return playerVipLevel;
	}
	/// <summary>
	/// 获取玩家铜钱
	/// </summary>
	/// <returns>The player coin.</returns>
	public string getPlayerCoin()
	{
		playerCoin = Random.Range(123,123456);

		return intSplit(playerCoin);
	}
	/// <summary>
	/// 获取玩家元宝
	/// </summary>
	/// <returns>The player money.</returns>
	public string getPlayerMoney()
	{
		playerMoney = Random.Range(654321,987654321);

		return intSplit(playerMoney);
	}
	/// <summary>
	/// 玩家体力自增
	/// </summary>
	public void increasePlayerStamina()
	{
		curStamina = curStamina + 1;
	}
	/// <summary>
	/// 获取玩家体力
	/// </summary>
	/// <returns>The cu stamina.</returns>
	public int getCurStamina()
	{
		return curStamina;
	}
	/// <summary>
	/// 获取玩家体力上限
	/// </summary>
	/// <returns>The max stamina.</returns>
	public int getMaxStamina()
	{
		return maxStamina;
	}
	/// <summary>
	/// 获取玩家体力Label显示格式
	/// </summary>
	/// <returns>The player stamina.</returns>
	public string getPlayerStamina()
	{
		// Uses NGUI colour markup: the current value is tinted and [-] ends the tint before
		// "/max".
		return "[fffe44]"+curStamina+"[-]/"+maxStamina;
	}
	/// <summary>
	/// 获取WindowLayout表里的不同属性
	/// </summary>
	public void getExcel()
	{
		Debug.Log("layout id->("+GameData.getLayoutIdWndLayout("zhujiemian")+")mutex->("+GameData.isMutexWndLayout("zhujiemian"));
		Debug.Log("layout id->("+GameData.getLayoutIdWndLayout("xuangua")+")mutex->("+GameData.isMutexWndLayout("xuangua"));
		Debug.Log("layout id->("+GameData.getLayoutIdWndLayout("buzhen")+")mutex->("+GameData.isMutexWndLayout("buzhen"));
		Debug.Log("GameData.getWndLayoutCount ():"+GameData.getWndLayoutCount());
	}
	/// <summary>
	/// 整数分割
	/// </summary>
	/// <param name="_val">Value.</param>
	string intSplit(int _val)
	{
		if (_val < 1) {
			return "0";
		} else if (_val < 1000) {
			return _val.ToString();
		} else if (_val < 1000000) {
			int _high = _val/1000;
			int _low = _val%1000;

			return _high+","+_low.ToString("D3");
		} else if (_val < 1000000000) {
			int _high = _val/1000000;
			_val = _val%1000000;
			int _mid = _val/1000;
			int _low = _val%1000;

			return _high+","+_mid.ToString("D3")+","+_low.ToString("D3");
		} else {
			return "1,000,000,000";//最大上限
		}
	}
	
}
