/*
 * Drives scene changes as a persistent singleton. gotoScene records the previous scene, hides the
 * UI root of the scene being left, pauses audio and counts visits. Scenes that Init registers with
 * preload info first go to an additive "Loading" scene, whose preload manager from
 * GetCurPreLoadManager later calls PreLoadComplete to load TargetScene. LoadScene sets the game
 * state and starts the load, and Update polls the async operation so OnSceneLoadComplete can
 * restore the UI root, restart menu music and notify the UI of the new scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Audio;
using AudioEnum;

public class SceneManager : MonoBehaviour
{
	public string CurScene = string.Empty;
	public string TargetScene;
	public string PreScene = string.Empty;
	
	public string MainSceneName = "zhujiemian_Lua_new";
	public string LoginSceneName = "denglu";

	private AsyncOperation AsyncLoader;
	private float CurProgress;
	
	/// <summary>
	/// Static and created in the Instance getter, so gotoScene must only be used after Instance has
	/// been accessed.
	/// </summary>
	private static Dictionary<string, int> SceneCountRecord;//记录该场景加载次数
	
	private PreLoadInterface CurPreLoadManager;

	private bool is_mainScene_entered = true;	// 是否已经进入过主场景, 第一次加载主场景的时候使用异步加载

	private static SceneManager _Instance;

	public struct PreLoadInfo
	{
		public bool IsLoadOnce;
		public Type PreLoadManager;
	}
	
	//每个场景都会对应的预加载信息
	private static Dictionary<string, PreLoadInfo> ScenePreloadDic;

	public static SceneManager Instance
	{
		get
		{
			// The first access builds a GameObject that survives scene loads and creates fresh
			// visit counts; CurScene starts as the login scene until Start reads the real loaded
			// level.
			if (_Instance == null)
			{
				GameObject obj = new GameObject("SceneManager");
				
				DontDestroyOnLoad (obj);
				
				_Instance = obj.AddComponent<SceneManager>();
				
				SceneCountRecord = new Dictionary<string, int>();
				
				_Instance.CurScene = "denglu";
			}
			return _Instance;
		}
	}
	
	void Start()
	{
		CurScene = Application.loadedLevelName;
	}
	
	public void Init(Transform Parent)
	{
		transform.parent = Parent;
		
		// Init must run before gotoScene or GetCurPreLoadManager, because both read this table.
		ScenePreloadDic = new Dictionary<string, PreLoadInfo>();
		
		//初始化场景预加载类型
		PreLoadInfo info;

		info = new PreLoadInfo();
		info.IsLoadOnce = false;
		info.PreLoadManager = typeof(BattlePreLoadManager);
		ScenePreloadDic["Battle"] = info;
		
		info = new PreLoadInfo();
		// Load-once means the main scene goes through the Loading scene only on its first visit,
		// while Battle goes through it every time.
		info.IsLoadOnce = true;
		info.PreLoadManager = typeof(UIPreLoadManager);
		ScenePreloadDic[MainSceneName] = info;
	}

	// Update is called once per frame
	void Update ()
	{
		// Cleared after a single call, so completion handling runs once per async load.
		if (AsyncLoader != null && AsyncLoader.progress >= 1.0f)
		{
			OnSceneLoadComplete();
			AsyncLoader = null;
		}
	}
	
	private void OnSceneLoadComplete()
	{
		// The panel root is cleared on every load and is set again only for the main scene.
		CPanelManager.Instance.setRoot(null);
		
		if(CurScene == MainSceneName)
		{
			CPanelManager.Instance.setRoot(CPanelManager.Instance.MainRoot);
			CPanelManager.Instance.SetRootActive(true);
			
			AudioManager.Unpause();
			GameTools.LoadAudio("bgm_menu_home", (Sound) =>
			{
				AudioManager.Instance.PlaySoundEffect(Sound, SoundChannelType.CHANNEL_BACKGROUND, 0, true);
			});
		}

		UIManager.GetInstance().SendNotification("TRANSFER_SCENE", CurScene);

		if(CurScene == MainSceneName)
		{
			UIManager.GetInstance().ExcuteTransferSceneInfo();
		}
	}
	
	public void gotoScene(string _name)
	{
		PreScene = CurScene;
		
		CurScene = _name;
		
		if(PreScene == MainSceneName && CurScene != string.Empty)
		{
			CPanelManager.Instance.SetRootActive(false);
		}
		
		if(PreScene == LoginSceneName && CurScene != string.Empty)
		{
			CPanelManager.Instance.SetLoginActive(false);
		}
		
		AudioManager.Pause();
		
		if (!SceneCountRecord.ContainsKey(_name))
			SceneCountRecord.Add (_name, 0);
		
		SceneCountRecord [_name]++;
		
		if(ScenePreloadDic.ContainsKey(_name))
		{
			PreLoadInfo Info = ScenePreloadDic[_name];
			// For example, the first main-scene visit makes its count 1, so it goes through
			// Loading; on the second visit the count is 2 and it loads directly.
			if(Info.IsLoadOnce == false || (Info.IsLoadOnce == true && SceneCountRecord [_name] == 1))
			{
				TargetScene = _name;
				
				// CurScene holds "Loading" until PreLoadComplete swaps in TargetScene.
				CurScene = "Loading";
				
				StartCoroutine(LoadScene("Loading"));
				return;
			}
		}
		
		//记录主场景进入次数
		if(_name.Equals("zhujiemian_Lua_new"))
		{
			// From the second main-scene entry on, the flag is cleared, so LoadScene takes the
			// blocking LoadLevel path and calls OnSceneLoadComplete itself at the end of the
			// frame.
			if(SceneCountRecord [_name] >= 2)
			{	
				is_mainScene_entered = false;
			}
		}
		
		StartCoroutine(LoadScene(_name));
	}
	
	private IEnumerator LoadScene(string SceneName)
	{
		switch(SceneName)
		{
			case "Loading":
			GameApp.Instance.State = GameState.Loading;
			break;
			
			case "denglu":
			GameApp.Instance.State = GameState.Login;
			break;
			
			case "zhujiemian_Lua_new":
			GameApp.Instance.State = GameState.Lobby;
			break;
			
			case "Battle":
			GameApp.Instance.State = GameState.Battle;
			break;
		}
		
		//加载场景
		if(SceneName.Equals("Loading"))
		{
			//使用异步加载场景
			AsyncLoader = Application.LoadLevelAdditiveAsync(SceneName);
		}
		else
		{
			// The blocking path does not set AsyncLoader, so Update does not run completion for
			// this load.
			if (!is_mainScene_entered) 
			{	
				is_mainScene_entered = true;
				Application.LoadLevel (SceneName);
				yield return new WaitForEndOfFrame ();
				OnSceneLoadComplete ();
			} 
			else 
			{
				AsyncLoader = Application.LoadLevelAsync(SceneName);
			}
		}
		
		yield return AsyncLoader;
	}
	
	public void PreLoadComplete()
	{
		// 释放资源
		Resources.UnloadUnusedAssets();
		// 场景加载
		CurScene = TargetScene;
		// The scene name is passed into the coroutine before TargetScene is reset, so the reset
		// below does not affect the load.
		StartCoroutine(LoadScene(TargetScene));
		
		CurPreLoadManager.Destroy();
		CurPreLoadManager = null;
		TargetScene = string.Empty;
	}
	
	public PreLoadInterface GetCurPreLoadManager()
	{
		if(CurPreLoadManager == null)
		{
			if(ScenePreloadDic.ContainsKey(TargetScene))
			{
				// The manager is created by reflection from the registered type and reused until
				// PreLoadComplete destroys it.
				CurPreLoadManager = System.Activator.CreateInstance(ScenePreloadDic[TargetScene].PreLoadManager) as PreLoadInterface;
			}
		}
		return CurPreLoadManager;
	}
	
	public void Clear()
	{
		// Clearing the counts makes the next main-scene entry count as a first visit, so it is
		// preloaded again.
		SceneCountRecord.Clear();
	}
}
