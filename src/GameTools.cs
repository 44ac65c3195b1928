/*
 * Static helpers for a Unity game: asset loading, small math and container factories, screen and
 * world size conversions, time formatting, and Base64, MD5 and DES/3DES string helpers. Several
 * loaders first ask CacheManager for a cached object and return it untouched on a hit. Most
 * loaders choose their source by GameApp.IsResourceLoad: when true they read by project path under
 * Assets/RawRes (prefabs through the private LoadGameObject), otherwise they request the asset
 * from ResManager. Each encrypt method has a matching decrypt that uses the same key encoding, IV
 * and text encoding, and only those two round-trip.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class GameTools
{

    /// <summary>
    /// 获取场景截图
    /// </summary>
    public static Texture2D CreateAreaScreenshot(GameObject Target = null)
	{
        // Only the Target == null case captures anything; for any other argument the method
        // returns null.
        Texture2D snap = null;
        if (Target == null)
        {
            // The capture size is a fixed 1280x720 divided by GlobalConfig.GameScaleFactor, and
            // the rect is centred on the screen. With a factor of 1.5 on a 1920x1080 screen the
            // size is 853.3x480, the texture is rounded up to 854x480, and reading starts at
            // (533.3, 300).
            float width = 1280f / GlobalConfig.GameScaleFactor;
            float height = 720f / GlobalConfig.GameScaleFactor;
            snap = new Texture2D(Mathf.CeilToInt(width), Mathf.CeilToInt(height));
            snap.mipMapBias = -10.0f;
            snap.filterMode = FilterMode.Point;
            snap.anisoLevel = 1;
            float x = Screen.width - width;
            float y = Screen.height - height;
            // ReadPixels copies from the currently active render target, so the result depends on
            // what has been rendered when this runs. Apply then uploads the pixels so the texture
            // can be drawn.
            snap.ReadPixels(new UnityEngine.Rect(x / 2.0f, y / 2.0f, width, height), 0, 0);
            snap.Apply();
        }

        return snap;
	}

	// 将Dictionary数据专为List数据。
	public static System.Object DictionaryConvertList(System.Object Source)
	{
		// Any argument that is not an IDictionary throws InvalidCastException here. Only the
		// values are kept, in the dictionary's enumeration order, and the keys are dropped.
		IDictionary IDicSource = (IDictionary)Source;

		List<System.Object> NewList = new List<System.Object>();
		foreach (System.Object Val in IDicSource.Values)
		{
			NewList.Add(Val);
		}
		return NewList;
	}

	// 加载UI资源。
	public static GameObject LoadUI(string name, bool IsLocalRes = false)
	{
		// A cache hit is returned as it is, without instantiating or renaming.
		GameObject target = CacheManager.Instance.GetCache(CacheType.CACHE_UI, name) as GameObject;
		if (target != null)
		{
			return target;
		}


		if (IsLocalRes == true)
		{
			// IsLocalRes bypasses both IsResourceLoad and ResManager and loads from Resources
			// under misc/prefab.
			target = GameObject.Instantiate(Resources.Load("misc/prefab/" + name)) as GameObject;
		}
		else
		{
			// UI为预制
			if (GameApp.IsResourceLoad == true)
			{
				target = (GameObject)GameObject.Instantiate(GameTools.LoadGameObject("ui/layout2/" + name));
			}
			else
			{
				target = (GameObject)GameObject.Instantiate(ResManager.GetInstance().ReqUI(name));
			}
		}
        // Instantiate appends "(Clone)" to the name, so the clone is renamed to the requested
        // name.
        target.name = name;

		return target;
	}

	private static GameObject LoadGameObject(string path)
	{
		// Callers pass the path without the Assets/RawRes prefix or the .prefab extension, so
		// "ui/layout2/Main" becomes Assets/RawRes/ui/layout2/Main.prefab. On a miss this only logs
		// and returns null.
		GameObject target = Resources.LoadAssetAtPath<GameObject>("Assets/RawRes/" + path + ".prefab");
		if (target == null)
		{
			Debug.LogError("找不到资源：" + path);
		}
		return target;
	}

	// 加载材质。
	public static Material LoadMaterial(string path)
	{
		// Loads from a Resources folder under material/, with no IsResourceLoad branch.
		Material target = Resources.Load("material/" + path) as Material;
		if (target == null)
		{
			Debug.LogError("找不到资源：" + path);
		}
		return target;
	}

	// 加载图集。
	public static System.Object LoadAtlas(string name)
	{
		UIAtlas target = null;
		if (target == null)
		{
			if (GameApp.IsResourceLoad == true)
			{
				// In resource-load mode the atlas prefab is read from Assets/RawRes/ui/UIAtlas.
				// Either way the UIAtlas component comes from the loaded prefab itself, not from a
				// clone.
				target = Resources.LoadAssetAtPath<GameObject>("Assets/RawRes/ui/UIAtlas/" + name + ".prefab").GetComponent<UIAtlas>();
			}
			else
			{
				target = ResManager.GetInstance().ReqUiAtlas(name).GetComponent<UIAtlas>();
			}

			if (target == null)
			{
				return null;
			}
		}
		return target;
	}

	// 加载模型。
	public static System.Object LoadSpine(string name)
	{
		// This shares the CACHE_MODEL cache type with LoadModel. Unlike LoadModel, the clone keeps
		// Unity's default name and gets no extra components.
		GameObject target = CacheManager.Instance.GetCache(CacheType.CACHE_MODEL, name) as GameObject;
		if (target != null)
		{
			return target;
		}


		if (GameApp.IsResourceLoad == true)
		{
			target = (GameObject)GameObject.Instantiate(GameTools.LoadGameObject("effects/spine/SpineModel/" + name));
		}
		else
		{
			target = (GameObject)GameObject.Instantiate(ResManager.GetInstance().ReqUiSpine(name));
		}

		return target;
	}

	// 加载模型。
	public static System.Object LoadModel(string ModelName)
	{
		GameObject target = CacheManager.Instance.GetCache(CacheType.CACHE_MODEL, ModelName) as GameObject;
		if (target != null)
		{
			return target;
		}


		if (GameApp.IsResourceLoad == true)
		{
			target = (GameObject)GameObject.Instantiate(GameTools.LoadGameObject("Models/Prefab/" + ModelName));
		}
		else
		{
			target = (GameObject)GameObject.Instantiate(ResManager.GetInstance().ReqModel(ModelName));
		}
        // Only fresh clones get the rename and these components; a cached model returned above
        // gets neither.
        target.name = ModelName;

        /* 添加动画组件 */
        target.AddMissingComponent<CardAnimationComponent>();
        target.AddMissingComponent<RenderQManager>();

		return target;
	}

	// 加载UI特效
	public static GameObject LoadUIEffect(string EffectName)
	{
		// Unlike the model loaders, the source prefab is checked for null before Instantiate. A
		// missing effect logs and returns null.
		GameObject target = CacheManager.Instance.GetCache(CacheType.CACHE_EFFECT, EffectName) as GameObject;
		if (target != null)
		{
			return target;
		}
		else
		{
			if (GameApp.IsResourceLoad == true)
			{
				target = GameTools.LoadGameObject("effects/uieffect/Ui/" + EffectName);
			}
			else
			{
				target = ResManager.GetInstance().ReqUiEffect(EffectName);
			}

			if (target == null)
			{
				Debug.LogError("找不到" + EffectName + "特效");
				return null;
			}

		}

		// Only a freshly fetched prefab reaches here. Its clone is renamed and given a UIEffect
		// component, while cache hits skip both.
		target = (GameObject)GameObject.Instantiate(target);
        target.name = EffectName;
		/* 添加特效公用部分组件 */
		target.AddMissingComponent<UIEffect>();

		return target;
	}

	// 战斗特效。
	public static GameObject LoadBattleEffect(string name)
	{
		GameObject target = CacheManager.Instance.GetCache(CacheType.CACHE_EFFECT, name) as GameObject;

		if (target != null)
		{
			return target;
		}
		else
		{
			if (GameApp.IsResourceLoad == true)
			{
				target = GameTools.LoadGameObject("effects/" + name);
			}
			else
			{
				target = ResManager.GetInstance().ReqBattleEffect(name);
			}
		}

		// The null check covers both sources. A found prefab is cloned and renamed, but unlike in
		// LoadUIEffect no UIEffect component is added.
		if (target == null)
		{
			Debug.LogError("找不到" + name + "特效");
			return null;
		}
		target = (GameObject)GameObject.Instantiate(target);
        target.name = name;
		return target;
	}

	// lua脚本。
	public static UnityEngine.TextAsset LoadLuaScript(string LuaName)
	{
		UnityEngine.TextAsset target = null;

		if (GameApp.IsResourceLoad == true)
		{
			// Lua source is read from a .txt file, which Unity imports as a TextAsset.
			target = Resources.LoadAssetAtPath<TextAsset>("Assets/RawRes/ui/Lua/" + LuaName + ".txt");
		}
		else
		{
			target = ResManager.GetInstance().ReqScript(LuaName);
		}

		return target;
	}

	// 动画
	public static AnimationClip LoadAnimation(string Name)
	{
		// Always loads from Resources under misc/animation, and returns null if the clip is
		// absent.
		AnimationClip target = UnityEngine.Resources.Load<AnimationClip>("misc/animation/" + Name);
		return target;
	}

    // 加载音乐。
    public static AudioClip LoadAudio(string name)
    {
        AudioClip target;
		if (GameApp.IsResourceLoad == true)
		{
			// In resource-load mode, sounds are read as .mp3 files under Assets/RawRes/sounds.
			target = Resources.LoadAssetAtPath<AudioClip>("Assets/RawRes/sounds/" + name + ".mp3");
		}
		else
		{
			target = ResManager.GetInstance().ReqAudio(name);
		}

        return target;
    }
	/// <summary>
	/// 加载音频
	/// </summary>
	/// <param name="name"></param>
	/// <param name="callback"></param>
	public static void LoadAudio(string name, ResManager.OnAudoiLoaded callback)
	{
		// In resource-load mode the callback runs synchronously before this returns. Otherwise the
		// callback is handed to ResManager.ReqAudio to deliver the clip.
		if (GameApp.IsResourceLoad == true)
		{
			AudioClip target = Resources.LoadAssetAtPath<AudioClip>("Assets/RawRes/sounds/" + name + ".mp3");
			callback(target);
		}
		else
		{
			ResManager.GetInstance().ReqAudio(name, callback);
		}
	}

	// 加载贴图。
	public static Texture LoadTexture(string name)
	{
		Texture target;
		if (GameApp.IsResourceLoad == true)
		{
			target = Resources.LoadAssetAtPath<Texture>("Assets/RawRes/ui/Texture/" + name + ".png");
		}
		else
		{
			target = ResManager.GetInstance().ReqUiTexture(name);
		}

		return target;
	}

    // 加载贴图。
    public static Texture LoadBattleTexture(string name)
    {
		Texture target;
		if (GameApp.IsResourceLoad == true)
		{
			// Reads the same folder as LoadTexture in resource-load mode. Only the ResManager
			// request differs: ReqBattleTexture instead of ReqUiTexture.
			target = Resources.LoadAssetAtPath<Texture>("Assets/RawRes/ui/Texture/" + name + ".png");
		}
		else
		{
			target = ResManager.GetInstance().ReqBattleTexture(name);
		}
        return target;
    }
	// 创建一个3D坐标点
	public static Vector3 CreateVector3(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}
	// 创建一个2D坐标点
	public static Vector2 CreateVector2(float x, float y)
	{
		return new Vector2(x, y);
	}
	// 两个3D坐标之间向量的叉积
	public static Vector3 OperateVectorCross(Vector3 a, Vector3 b)
	{
		float x, y, z;
		// This is the component-wise cross product and gives the same result as Vector3.Cross:
		// (1,0,0) x (0,1,0) gives (0,0,1).
		x = a.y * b.z - a.z * b.y;
		y = -a.x * b.z + a.z * b.x;
		z = a.x * b.y - a.y * b.x;
		return new Vector3(x, y, z);
	}
	// 两个3D坐标之间向量的点积
	public static float OperateVectorDot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}
	// 创建一个颜色值
	public static Color CreateColor(float R, float G, float B)
	{
		return new Color(R, G, B);
	}
	// 四元位移
	public static Quaternion CreateQuaternion(float x, float y, float z, float w)
	{
		return new Quaternion(x, y, z, w);
	}
	// 创建哈希表
	public static Dictionary<System.Object, System.Object> CreateDictionary()
	{
		return new Dictionary<System.Object, System.Object>(); ;
	}
	// 创建列表
	public static List<System.Object> CreateList()
	{
		return new List<System.Object>();
	}
	// 创建弱类型数组
	public static ArrayList CreateArrayList()
	{
		return new ArrayList();
	}
	//------------------------
	//动态创建类
	//? 这里传入的ClassName要带命名空间，例如：UILogin.GameTools
	public static System.Object NewClass(string ClassName)
	{
		// Type.GetType needs the namespace-qualified name, and an assembly-qualified one for types
		// outside the calling assembly and mscorlib. An unresolved name gives null, and
		// CreateInstance then throws. The type needs a public parameterless constructor.
		return System.Activator.CreateInstance(System.Type.GetType(ClassName));
	}
	// 设置动作播放状态
	public static void SetAnimation(GameObject Target, string ActionName, bool IsLoop, float FPS = 30)
	{
		// Searches Target and its children for the first Animation. If none exists, the call does
		// nothing.
		Animation target = Target.GetComponentInChildren<Animation>();
		if (target != null)
		{
			target.Play(ActionName);
			if (IsLoop == true)
			{
				target.wrapMode = WrapMode.Loop;
			}
			else
			{
				target.wrapMode = WrapMode.Once;
			}
			// ActionName also becomes the component's default clip, and that clip's frameRate is
			// set to FPS, which defaults to 30.
			target.clip = target.GetClip(ActionName);
			target.clip.frameRate = FPS;
		}
	}
	// 把枚举类型转换为整型
	public static int EnumToInt(System.Object Target)
	{
		// Unboxing works only when the boxed value is an int or an enum whose underlying type is
		// int; other types throw InvalidCastException.
		return (int)Target;
	}
	// 获取屏幕中心点
	public static Vector3 GetScreenCenterPosition()
	{
		Vector3 ScreenPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
		// z is 0, the camera-plane depth. For an orthographic camera the returned x and y are
		// still the screen centre in world space.
		return CPanelManager.Instance.MainUICamera.ScreenToWorldPoint(ScreenPosition);
	}
	// 屏幕坐标点转换为世界坐标点
	public static Vector3 ScreenPositionToWorldPosition(float x, float y, float z)
	{
		// Unity's null check also treats a destroyed camera as null, in which case the origin is
		// returned.
		if (CPanelManager.Instance.MainUICamera != null)
		{
			return CPanelManager.Instance.MainUICamera.ScreenToWorldPoint(new Vector3(x, y, z));
		}
		else
		{
			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}
	// 创建GmaeObject
	public static Component CreateGameObject(string Name, string ComponentName)
	{
		GameObject target = new GameObject(Name);
		Component component = target.AddComponent(ComponentName);
		return component;
	}
	// 像素值转换成Unity3D大小
	public static float PixelConvertTo3DSize(float Val)
	{
		// This equals UnitsPerPixel for a camera with orthographicSize 1, where the screen height
		// spans 2 world units. On a 720-pixel screen, 360 pixels give 1.0, and
		// ThreeDSizeConvertToPixel reverses it.
		float Ratio = 2.0f / Screen.height;
		return Val * Ratio;
	}
	// Unity3d大小转换为像素大小
	public static float ThreeDSizeConvertToPixel(float Val)
	{
		return (Screen.height * 0.5f) * Val;
	}
	public static float UnitsPerPixel(Camera camera)
	{
		// The visible height is 2 * orthographicSize world units over Screen.height pixels. Size 5
		// on 720 pixels gives 10/720 units per pixel, and PixelsPerUnit returns the reciprocal,
		// 72.
		return camera.orthographicSize * 2 / Screen.height;
	}

	public static float PixelsPerUnit(Camera camera)
	{
		return (Screen.height * 0.5f) / camera.orthographicSize;
	}

	// 根据秒数返回时分秒格式的时间
	public static string GetFormatTimeBySecond(int second)
	{
		string time = string.Empty;
		int nHour = 0;
		int nMinute = 0;
		int nSecond = 0;
		string strHour = string.Empty;
		string strMinute = string.Empty;
		string strSecond = string.Empty;
		// Negative input is clamped to 0.
		if (second < 0)
			second = 0;
		// Each part is zero-padded to two digits, and hours can run past two digits. 3725 seconds
		// gives "01:02:05", while anything under an hour drops the hour part, so 125 gives
		// "02:05".
		nHour = second / 3600;
		nMinute = (second % 3600) / 60;
		nSecond = second % 60;
		if (nHour < 10)
			strHour = "0" + nHour;
		else
			strHour = string.Empty + nHour;
		if (nMinute < 10)
			strMinute = "0" + nMinute;
		else
			strMinute = string.Empty + nMinute;
		if (nSecond < 10)
			strSecond = "0" + nSecond;
		else
			strSecond = string.Empty + nSecond;
		if (second >= 3600)
		{
			time = string.Empty + strHour + ":" + strMinute + ":" + strSecond;
		}
		else
		{
			time = strMinute + ":" + strSecond;
		}
		return time;
	}
	/// <summary>
	///  根据毫秒数返回时分秒格式的时间;
	/// </summary>
	/// <param name="millSecond"></param>
	/// <returns></returns>
	public static string GetFormatTimeByMilliSecond(long millSecond)
	{
		string time = string.Empty;
		// Leftover milliseconds are truncated, and the hour part is always shown: 3723500 ms is
		// 3723 s, which gives "01:02:03".
		long second = millSecond / 1000;
		long hour = 0;
		long minute = 0;
		long second_o = 0;
		string strHour = string.Empty;
		string strMinute = string.Empty;
		string strSecond = string.Empty;
		hour = second / 3600;
		minute = (second % 3600) / 60;
		second_o = second % 60;
		if (hour < 10)
			strHour = "0" + hour;
		else
			strHour = string.Empty + hour;
		if (minute < 10)
			strMinute = "0" + minute;
		else
			strMinute = string.Empty + minute;
		if (second_o < 10)
			strSecond = "0" + second_o;
		else
			strSecond = string.Empty + second_o;

		time = string.Empty + strHour + ":" + strMinute + ":" + strSecond;
		return time;
	}

	public static string ConvertTimeStamp(string timeStamp)
	{
		// The timestamp is in milliseconds since 1970. Appending "0000" multiplies it by 10000,
		// turning milliseconds into 100-nanosecond ticks, which are added to the epoch shifted
		// into the local time zone. For example, "1000" becomes 10000000 ticks, one second after
		// that point. A non-numeric string throws from long.Parse.
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		long time = long.Parse(timeStamp + "0000");
		TimeSpan toNow = new TimeSpan(time);
		DateTime targetDt = startTime.Add(toNow);
		int year = targetDt.Year;
		string month = targetDt.Month.ToString();
		if (targetDt.Month < 10)
		{
			month = "0" + month;
		}
		string day = targetDt.Day.ToString();
		if (targetDt.Day < 10)
		{
			day = "0" + day;
		}
		string hour = targetDt.Hour.ToString();
		if (targetDt.Hour < 10)
		{
			hour = "0" + hour;
		}
		string min = targetDt.Minute.ToString();
		if (targetDt.Minute < 10)
		{
			min = "0" + min;
		}
		string seconds = targetDt.Second.ToString();
		if (targetDt.Second < 10)
		{
			seconds = "0" + seconds;
		}
		// The result has the shape yyyy-MM-dd   HH:mm:ss, with three spaces between the date and
		// the time.
		return year + "-" + month + "-" + day + "   " + hour + ":" + min + ":" + seconds;
	}

	public static bool CheckIOSFace(string Content)
	{
		// Returns false when Content consists only of CJK ideographs in U+4E00 to U+9FA5, ASCII
		// letters, digits and whitespace, and true as soon as any other character appears. An
		// empty string does not match the + pattern, so it returns true.
		string pattern = @"^[\u4E00-\u9FA5A-Za-z0-9\s]+$";
		if (System.Text.RegularExpressions.Regex.IsMatch(Content, pattern))
		{
			return false;
		}
		return true;
	}
    //------------------------------------------------------------------------------------
    /// <summary>
	/// 将字符串转换为Dictionary类型数据
    /// </summary>
    /// <param name="Content"></param>
    /// <returns></returns>
	public static Dictionary<int, int> SplitStringToDic(string Content) 
	{
		Dictionary<int, int> NeedResouceList = new Dictionary<int, int>();
		// Content holds pairs such as "1=2;3=4", which give {1:2, 3:4}. An empty string or a
		// trailing ';' yields an empty item whose int.Parse throws FormatException, and a repeated
		// key makes Dictionary.Add throw ArgumentException.
		string[] StrList = Content.Split(';');
		foreach (var item in StrList)
		{
			string[] SingleResouceInfo = item.Split('=');
            NeedResouceList.Add(int.Parse(SingleResouceInfo[0]), int.Parse(SingleResouceInfo[1]));
		}
		return NeedResouceList;
	}

	// 字符使用base64做编码加密
	public static string Base64Encrypt(string input)
	{
		// UTF-8 is the default text encoding for both directions: "hi" encodes to aGk=, and
		// Base64Decrypt reverses it.
		return Base64Encrypt(input, new UTF8Encoding());
	}
	public static string Base64Encrypt(string input, Encoding encode)
	{
		return Convert.ToBase64String(encode.GetBytes(input));
	}

	// 字符串base64解码
	public static string Base64Decrypt(string input)
	{
		return Base64Decrypt(input, new UTF8Encoding());
	}
	public static string Base64Decrypt(string input, Encoding encode)
	{
		// Invalid Base64 throws FormatException here, unlike DESDecrypt, which returns null.
		return encode.GetString(Convert.FromBase64String(input));
	}
	public static string DESEncrypt(string data, string key, string iv)
	{
		// 转换密钥和向量
		Byte[] byKey = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
		// Key and IV are taken as ASCII bytes. DES needs exactly 8 bytes for each, and
		// CreateEncryptor throws otherwise. The provider's defaults, CBC mode with PKCS7 padding,
		// apply.
		Byte[] byIV = System.Text.ASCIIEncoding.ASCII.GetBytes(iv);

		// 执行DES加密.
		System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();

		// 获取key的长度
		int keySize = des.KeySize;

		// 创建内存流对象
		System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream();

		// 创建一个DES加密对象流用来执行将二进制流转换为加密格式
		System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(
		   msEncrypt, des.CreateEncryptor(byKey, byIV), System.Security.Cryptography.CryptoStreamMode.Write);

		// 开启一个流写入对象用来写入流
		System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt);

		// 写入字符串到加密流
		swEncrypt.Write(data);

		// 刷新流缓冲器
		swEncrypt.Flush();

		// 完成最后的加密块
		csEncrypt.FlushFinalBlock();
		// The text goes through the StreamWriter as UTF-8, which DESDecrypt's StreamReader reads
		// back. The writer is flushed before FlushFinalBlock so that all buffered text reaches the
		// cipher ahead of the padded last block. GetBuffer is cut to Length because its array can
		// be larger than the bytes written.
		swEncrypt.Flush();

		// 转换加密字符串为ＢＡＳＥ６４
		return Convert.ToBase64String(msEncrypt.GetBuffer(), 0, (int)msEncrypt.Length);
	}

	public static string DESDecrypt(string data, string key, string iv)
	{
		// 转换密钥和ＩＶ
		Byte[] byKey = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
		Byte[] byIV = System.Text.ASCIIEncoding.ASCII.GetBytes(iv);

		byte[] byEnc;
		try
		{
			// Only a Base64 format error is caught and returns null; a wrong key or corrupted
			// ciphertext still throws from the read below.
			byEnc = Convert.FromBase64String(data);
		}
		catch
		{
			return null;
		}

		// 执行ＤＥＳ解密.
		System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();

		// 读加密数据入内存
		System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(byEnc);

		// 创建一个ＤＥＳ解密对象流用来执行将加密数据转换为二进制流
		System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(
			msDecrypt, des.CreateDecryptor(byKey, byIV), System.Security.Cryptography.CryptoStreamMode.Read);

		// 读解密数据
		System.IO.StreamReader srDecrypt = new System.IO.StreamReader(csDecrypt);

		// 返回解密数据
		return srDecrypt.ReadToEnd();
	}

	public static string MD5Encrypt(string input)
	{
		return MD5Encrypt(input, new UTF8Encoding());
	}
	public static string MD5Encrypt(string input, Encoding encode)
	{
		// The 16-byte hash becomes 32 lowercase hex characters. PadLeft keeps a leading zero, so
		// byte 0x0A is written as 0a.
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(encode.GetBytes(input));
		// 将字符编码为一个字符串
		StringBuilder sb = new StringBuilder(32);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			sb.Append(hashBytes[i].ToString("x").PadLeft(2, '0'));
		}

		return sb.ToString();
	}
    /// <summary>
    /// 将文件的txt生成MD5字符串发挥
    /// </summary>
    /// <param name="stream">文件流</param>
    /// <returns></returns>
    public static string MD5Encrypt(Stream stream)
    {
        // The hash covers the stream from its current position to the end, in the same lowercase
        // two-digit hex as the string overload.
        MD5 md5 = MD5.Create();
        byte[] hashByte = md5.ComputeHash(stream);
        StringBuilder hashString = new StringBuilder();
        foreach (byte b in hashByte)
        {
            hashString.Append(b.ToString("x2"));
        }
        return hashString.ToString();
    }
	// 使用md5加密返回16位的md5签名
	public static string MD5Encrypt16(string input, Encoding encode)
	{
		var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		// BitConverter.ToString with offset 4 and count 8 takes the middle 8 of the 16 hash bytes
		// as dash-separated uppercase hex. Removing the dashes leaves 16 characters: the middle of
		// the 32-character form, but in upper case.
		string result = BitConverter.ToString(md5.ComputeHash(encode.GetBytes(input)), 4, 8);
		result = result.Replace("-", string.Empty);
		return result;
	}

	// 字符串3des加密
	public static string DES3Encrypt(string data, string key)
	{
		// The key is the ASCII bytes of key and must be 16 or 24 bytes long, or setting Key
		// throws. DES3Decrypt builds identical settings, so only these two pair.
		var des3 = new System.Security.Cryptography.TripleDESCryptoServiceProvider()
		{
			Key = System.Text.Encoding.ASCII.GetBytes(key),
			IV = new byte[8],
			Mode = System.Security.Cryptography.CipherMode.CBC,
			Padding = System.Security.Cryptography.PaddingMode.PKCS7
		};
		var DESEncrypt = des3.CreateEncryptor();
		// Plaintext is encoded as ASCII, so any non-ASCII character becomes '?' before encryption.
		var buffer = System.Text.ASCIIEncoding.ASCII.GetBytes(data);
		return Convert.ToBase64String(DESEncrypt.TransformFinalBlock(buffer, 0, buffer.Length));
	}

	// 字符串3des解密
	public static string DES3Decrypt(string data, string key)
	{
		var des3 = new System.Security.Cryptography.TripleDESCryptoServiceProvider()
		{
			Key = System.Text.Encoding.ASCII.GetBytes(key),
			IV = new byte[8],
			Mode = System.Security.Cryptography.CipherMode.CBC,
			Padding = System.Security.Cryptography.PaddingMode.PKCS7
		};
		var DESDecrypt = des3.CreateDecryptor();
		string result = string.Empty;
		// Any failure here, whether bad Base64, a wrong key or bad padding, is swallowed and
		// yields an empty string. A key of the wrong length still throws earlier, while des3 is
		// built.
		try
		{
			var buffer = Convert.FromBase64String(data);
			result = System.Text.ASCIIEncoding.ASCII.GetString(DESDecrypt.TransformFinalBlock(buffer, 0, buffer.Length));
		}
		catch (Exception)
		{

		}
		return result;
	}
    /// <summary>
    /// 3DES加密方式
    /// </summary>
    /// <param name="_data">明文</param>
    /// <param name="_key">Base64格式的密钥</param>
    /// <returns></returns>
    public static string Des3EncodeCBC(string _data, string _key)
    {
        try
        {
            // The key arrives as Base64 and must decode to 16 or 24 bytes. Plaintext is UTF-8. The
            // IV is fixed and identical in Des3DecodeCBC, which the two need in order to
            // round-trip.
            byte[] key = Convert.FromBase64String(_key);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(_data);
            byte[] iv = { 1, 2, 3, 4, 5, 6, 7, 8 };
            MemoryStream mStream = new MemoryStream();
            TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
            tdsp.Mode = CipherMode.CBC;
            tdsp.Padding = PaddingMode.PKCS7;
            CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateEncryptor(key, iv), CryptoStreamMode.Write);
            cStream.Write(data, 0, data.Length);
            cStream.FlushFinalBlock();
            byte[] ret = mStream.ToArray();
            cStream.Close();
            mStream.Close();
            return Convert.ToBase64String(ret);
        }
        catch (CryptographicException)
        {
            // Only CryptographicException maps to null; a malformed Base64 key throws
            // FormatException to the caller.
            return null;
        }
    }

    /// <summary>
    /// 3DES解密
    /// </summary>
    /// <param name="_data">Base64格式的密文</param>
    /// <param name="_key">Base64格式的密钥</param>
    /// <returns></returns>
    public static string Des3DecodeCBC(string _data, string _key)
    {
        try
        {
            byte[] key = Convert.FromBase64String(_key);
            byte[] data = Convert.FromBase64String(_data);
            byte[] iv = { 1, 2, 3, 4, 5, 6, 7, 8 };
            MemoryStream mStream = new MemoryStream(data);
            TripleDESCryptoServiceProvider tdsp = new TripleDESCryptoServiceProvider();
            tdsp.Mode = CipherMode.CBC;
            tdsp.Padding = PaddingMode.PKCS7;
            CryptoStream cStream = new CryptoStream(mStream, tdsp.CreateDecryptor(key, iv), CryptoStreamMode.Read);
            // Decrypted output is never longer than the ciphertext, so a buffer of data.Length is
            // enough. ReadAtLeast fills it or stops at the end of the stream without throwing, and
            // length is the byte count left after padding removal.
            byte[] tmp = new byte[data.Length];
            int length = cStream.ReadAtLeast(tmp, tmp.Length, false);
            return System.Text.Encoding.UTF8.GetString(tmp, 0, length);
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
}
