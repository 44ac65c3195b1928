/*
 * Caches game assets (models, UI prefabs, effects, spine prefabs, textures, audio, Lua text assets
 * and asset bundles) in dictionaries, one per category and keyed by name, behind one lazily
 * created singleton component. Each Req method checks its cache first. On a miss it tries a
 * category bundle set through the Register...AB setters, then a prefixed path under Resources, and
 * the callback forms of several categories finally ask LResources for a bundle whose path
 * ResPathManager builds. Anything found is stored through a Register method that keeps the first
 * entry for a key, so later requests hit the cache. UI prefabs and scripts come instead from named
 * resource packages, which must already be registered through ReqResourcesPackage.
 */
using UnityEngine;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public class ResManager : MonoBehaviour
{
    /// <summary>
    /// 模版信息文件回调方法
    /// </summary>
    /// <param name="go"></param>
    public delegate void OnModelLoaded(GameObject go);

    /// <summary>
    /// spine资源预设文件回调方法
    /// </summary>
    /// <param name="go"></param>
    public delegate void OnSpineLoaded(GameObject go);

    /// <summary>
    /// 战斗效果预设文件回调方法
    /// </summary>
    /// <param name="go"></param>
    public delegate void OnBattleEffectLoaded(GameObject go);

    /// <summary>
    /// ui贴图资源回调
    /// </summary>
    /// <param name="texture"></param>
    public delegate void OnTextureLoaded(Texture texture);

    /// <summary>
    /// ui预设默认文件回调方法
    /// </summary>
    /// <param name="go"></param>
    public delegate void OnUILoaded(GameObject go, string ModelName = null, string InfoName = null, object Data = null);

    /// <summary>
    /// 音频预设默认文件回调方法
    /// </summary>
    /// <param name="audio"></param>
    public delegate void OnAudoiLoaded(AudioClip audio);

    /// <summary>
    /// Dependent预设默认文件回调方法
    /// </summary>
    /// <param name="assets"></param>
    public delegate void OnDependentLoaded(AssetBundle assets);


    /// <summary>
    /// Callback type for ReqUiEffect. It is invoked only when a prefab is found, never with null.
    /// </summary>
    public delegate void OnUiEffectLoaded(GameObject go);

    /// <summary>
    /// Callback type for ReqScript. Like the other callbacks here, it is not invoked when the
    /// script cannot be found, so the caller gets no failure signal.
    /// </summary>
    public delegate void OnScriptLoaded(TextAsset Script);

    /// <summary>
    /// 静态实例
    /// </summary>
    private static ResManager m_Instance;

    /// <summary>
    /// 全部模型预设
    /// </summary>
    private Dictionary<string, GameObject> m_Models;

    /// <summary>
    /// 全部UI效果预设
    /// </summary>
    private Dictionary<string, GameObject> m_UiEffects;

    /// <summary>
    /// 全部战斗效果预设
    /// </summary>
    private Dictionary<string, GameObject> m_BattleEffects;

    /// <summary>
    /// 全部战斗的spine预设
    /// </summary>
    private Dictionary<string, GameObject> m_BattleSpines;

    /// <summary>
    /// 全部hud的spine预设
    /// </summary>
    private Dictionary<string, GameObject> m_UiSpines;

    /// <summary>
    /// 全部UI贴图
    /// </summary>
    private Dictionary<string, Texture> m_UiTextures;

    /// <summary>
    /// 战斗贴图
    /// </summary>
    private Dictionary<string, Texture> m_BattleTextures;

    /// <summary>
    /// 全部音频预设
    /// </summary>
    private Dictionary<string, AudioClip> m_Audios;

    /// <summary>
    /// UI预设列表
    /// </summary>
    private Dictionary<string, GameObject> m_UI;

    /// <summary>
    /// 脚本文件（接口文件）
    /// </summary>
    private Dictionary<string, TextAsset> m_TextAsset;

    /// <summary>
    /// Atlas prefabs keyed by atlas name. ReqUiAtlas fills them from Resources, and
    /// RegisterUiAtlasAssetbundle fills them from a bundle's main asset, the latter overwriting any
    /// existing entry.
    /// </summary>
    private Dictionary<string, GameObject> m_UiAtlas;

    /// <summary>
    /// Loaded atlas bundles, kept under the same key as their prefab in m_UiAtlas. An entry here
    /// means m_UiAtlas holds that bundle's main asset.
    /// </summary>
    private Dictionary<string, AssetBundle> m_UiAtlasAssetbundle;

    /// <summary>
    /// Named resource packages such as "uiPrefab", "luaScripts" and "GameData". ReqUI, ReqScript
    /// and their bulk loaders read this dictionary by fixed name, and ReleaseAssetbundle unloads
    /// the last two.
    /// </summary>
    private Dictionary<string, AssetBundle> m_ResourcesPackage;

    //存放assetbundle
    AssetBundle m_ModelAB;//模型
    AssetBundle m_BattleTexAB;//战斗贴图
    AssetBundle m_UITexAB;//UI贴图
    AssetBundle m_AudioAB;//音频

    /// <summary>
    /// Runs when GetInstance adds the component, so every cache exists before any request. The
    /// dictionaries use the default string comparison, so keys are case-sensitive.
    /// </summary>
    ResManager()
    {   
        m_Models = new Dictionary<string, GameObject>();
        m_UiEffects = new Dictionary<string, GameObject>();
        m_BattleEffects = new Dictionary<string, GameObject>();
        m_BattleSpines = new Dictionary<string, GameObject>();
        m_UiSpines = new Dictionary<string, GameObject>();
        m_UiTextures = new Dictionary<string, Texture>();
        m_Audios = new Dictionary<string, AudioClip>();
        m_UI = new Dictionary<string, GameObject>();
        m_BattleTextures = new Dictionary<string, Texture>();
        m_TextAsset = new Dictionary<string, TextAsset>();
        m_UiAtlas = new Dictionary<string, GameObject>();
        m_UiAtlasAssetbundle = new Dictionary<string, AssetBundle>();
        m_ResourcesPackage = new Dictionary<string, AssetBundle>();
    }

    /// <summary>
    /// Lazily creates a host GameObject named resGo and attaches the single instance.
    /// DontDestroyOnLoad keeps the caches alive across scene loads. A component added by any other
    /// means is not stored in m_Instance.
    /// </summary>
    public static ResManager GetInstance()
    {
        // Unity's overloaded null check also treats a destroyed instance as missing. In that case
        // a fresh host with empty caches is created.
        if(m_Instance == null)
        {
            GameObject go = new GameObject("resGo");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<ResManager>();
        }

        return m_Instance;
    }

    /// <summary>
    /// 请求音频资源
    /// </summary>
    /// <param name="name">文件名</param>
    /// <param name="callback">回调方法</param>
    public void ReqAudio(string name, OnAudoiLoaded callback)
    {
        // Lookup order is the cache, the audio bundle set by RegisterAudioAB, Resources under
        // audio/, and finally an LResources bundle at AudioPath. The callback runs synchronously
        // for the first three sources and later for the last one; if all of them fail, it is never
        // called.
        if (m_Audios.ContainsKey(name))
        {
            callback(m_Audios[name]);
        }
        else
        {
            AudioClip audio = null;
            if (m_AudioAB != null)
            {
                // Load returns null when the bundle has no asset of that name and type. That
                // leaves audio null, so the search moves on to Resources.
                System.Object temp = m_AudioAB.Load(name, typeof(AudioClip));
                if (temp != null) audio = (AudioClip)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (audio == null)
            {
                audio = Resources.Load<AudioClip>("audio/" + name);
            }
            if (audio != null)
            {
                RegisterAudio(name, audio);
                callback(audio);
            }
            else
            {
                // For name "hit" the remote path is built from AudioPath and "hit.assetbundle". If
                // two requests for the same missing name are in flight, both loads complete. The
                // second RegisterAudio only logs a warning, but each caller still receives its own
                // clip.
                LResources.GetInstance().ReqAudio(ResPathManager.GetResPathAuto(ResPathManager.AudioPath, name + ".assetbundle"), delegate(AudioClip clip){
                    if(clip != null)
                    {
                        RegisterAudio(name, clip);
                        callback(clip);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Synchronous form with the same cache, bundle and Resources steps but no remote step. It
    /// returns null when none of them has the clip and caches nothing in that case, so a later call
    /// tries again.
    /// </summary>
    public AudioClip ReqAudio(string name)
    {
        if (m_Audios.ContainsKey(name))
        {
            return m_Audios[name];
        }
        else
        {
            AudioClip audio = null;
            if (m_AudioAB != null)
            {
                System.Object temp = m_AudioAB.Load(name, typeof(AudioClip));
                if (temp != null) audio = (AudioClip)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (audio == null)
            {
                audio = Resources.Load<AudioClip>("audio/" + name);
            }

            if (audio != null)
            {
                RegisterAudio(name, audio);
            }

            return audio;
        }
    }

    /// <summary>
    /// 请求模型文件
    /// </summary>
    /// <param name="name">文件名</param>
    /// <param name="callback">回调方法</param>
    public void ReqModel(string name, OnModelLoaded callback)
    {
        // The cache key and lookup name carry a pfb suffix, while the returned prefab is renamed
        // to the caller's name. For example, "hero" is cached as "heropfb", loaded as
        // model_prefab/heropfb, and comes back named "hero".
        string oldName = name;
        name += "pfb";
        if (m_Models.ContainsKey(name))
        {
            callback(m_Models[name]);
        }
        else
        {
            GameObject gameObject = null;

            if(m_ModelAB != null)
            {
                System.Object tempA = m_ModelAB.mainAsset;//获取的第一个
                // Searches the registered model bundle by the suffixed name.
                System.Object temp = m_ModelAB.Load(name, typeof(GameObject));
                if (temp != null) gameObject = (GameObject)temp;
                if(gameObject != null)
                {
                    // Renaming changes the loaded prefab itself, so every later cache hit sees the
                    // unsuffixed name and clones made from it start from that name.
                    gameObject.name = oldName;
                }
            }

            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (gameObject == null)
            {
                gameObject = LoadGameObjectAtLocal("model_prefab/" + name);
                if (gameObject != null)
                {
                    gameObject.name = oldName;
                }
            }
            if (gameObject != null)
            {
                RegisterModel(name, gameObject);
                callback(gameObject);
            }else
            {
                // The remote bundle also uses the suffix ("heropfb.assetbundle"). The prefab
                // delivered here is registered as it arrives, without the rename applied on the
                // local paths.
                LResources.GetInstance().ReqGameObject(ResPathManager.GetResPathAuto(ResPathManager.ModelPath, name + ".assetbundle"), delegate(GameObject go){
                    if(go != null)
                    {
                        RegisterModel(name, go);
                        callback(go);
                    }
                });
            }

        }
    }

    /// <summary>
    /// 请求UI文件
    /// </summary>
    /// <param name="name">文件名</param>
    /// <param name="callback">回调方法</param>
    public void ReqUI(string name, OnUILoaded callback, string ModelName = null, string InfoName = null, System.Object Data = null)
    {
        // Keyed by the plain name. The three extra arguments play no part in loading and are
        // handed unchanged to the callback on both the cached and the freshly loaded path.
        if (m_UI.ContainsKey(name))
        {
            callback(m_UI[name], ModelName, InfoName, Data);
        }
        else
        {
            // Requires the "uiPrefab" package to be registered already. Otherwise
            // ReqResourcesPackage logs an error and returns null, and the Load call on it throws.
            // A prefab missing from the package just skips the callback.
            GameObject gameObject = (GameObject)ReqResourcesPackage("uiPrefab").Load(name, typeof(GameObject));
            if (gameObject != null)
            {
                RegisterUI(name, gameObject);
                callback(gameObject, ModelName, InfoName, Data);
            }
        }
    }

    /// <summary>
    /// 初始化时候的加载栏使用
    /// </summary>
    public void ReqAllUiPrefab()
    {
        // Preloads every GameObject in the uiPrefab package, keyed by each prefab's own name, so
        // later ReqUI calls for those names hit the cache. When two prefabs share a name, only the
        // first is kept and a warning is logged.
        System.Object[] objs = ReqResourcesPackage("uiPrefab").LoadAll(typeof(GameObject));
        foreach (var i in objs)
        {
            GameObject go = i as GameObject;
            RegisterUI(go.name, go);
        }
    }

    /// <summary>
    /// 请求UI文件
    /// </summary>
    /// <param name="name">文件名</param>
    public GameObject ReqUI(string name)
    {
        // Same lookup and the same uiPrefab precondition as the callback form. It returns null
        // when the package lacks the prefab.
        GameObject go = null;
        if (m_UI.ContainsKey(name))
        {
            go = m_UI[name];
        }
        else
        {
            go = (GameObject)ReqResourcesPackage("uiPrefab").Load(name, typeof(GameObject));
            if (go != null)
            {
                RegisterUI(name, go);
            }
        }
        return go;
    }

    /// <summary>
    /// 请求脚本文件
    /// </summary>
    /// <param name="name">文件名</param>
    /// <param name="callback">回调方法</param>
    public void ReqScript(string name, OnScriptLoaded callback)
    {
        // Scripts are TextAssets in the luaScripts package, keyed by asset name. Only a cache hit
        // avoids touching the package, which matters once ReleaseAssetbundle has removed it.
        if (m_TextAsset.ContainsKey(name))
        {
            callback(m_TextAsset[name]);
        }
        else
        {
            TextAsset script = (TextAsset)ReqResourcesPackage("luaScripts").Load(name, typeof(TextAsset));
            if (script != null)
            {
                RegisterScript(name, script);
                callback(script);
            }
        }
    }


    /// <summary>
    /// 初始化时候的加载脚本文件
    /// </summary>
    public void ReqAllLuaScript()
    {
        // Bulk preload of every TextAsset in luaScripts, so later ReqScript calls are cache hits,
        // including after ReleaseAssetbundle has unloaded and dropped the package.
        System.Object[] objs = ReqResourcesPackage("luaScripts").LoadAll(typeof(TextAsset));
        foreach (var i in objs)
        {
            TextAsset script = i as TextAsset;
            RegisterScript(script.name, script);
        }
    }


    /// <summary>
    /// 请求脚本
    /// </summary>
    /// <param name="name">文件名</param>
    public TextAsset ReqScript(string name)
    {
        // Returns null when the package has no such script and caches nothing in that case.
        TextAsset script = null;
        if (m_TextAsset.ContainsKey(name))
        {
            script = m_TextAsset[name];
        }
        else
        {
            script = (TextAsset)ReqResourcesPackage("luaScripts").Load(name, typeof(TextAsset));
            if (script != null)
            {
                RegisterScript(name, script);
            }
        }
        return script;
    }


    /// <summary>
    /// 请求模型文件
    /// </summary>
    /// <param name="name">文件名</param>
    public GameObject ReqModel(string name)
    {
        // Same suffix rule and lookup order as the callback form, minus the remote step. A model
        // that exists only as a remote bundle comes back null here unless an earlier callback
        // request already cached it.
        string oldName = name;
        name += "pfb";
        if (m_Models.ContainsKey(name))
        {
            return m_Models[name];
        }
        else
        {
            GameObject gameObject = null;

            if (m_ModelAB != null)
            {
                System.Object temp = m_ModelAB.Load(name, typeof(GameObject));
                if (temp != null) gameObject = (GameObject)temp;
                if (gameObject != null)
                {
                    gameObject.name = oldName;
                }
            }

            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (gameObject == null)
            {
                gameObject = LoadGameObjectAtLocal("model_prefab/" + name);
                if (gameObject != null)
                {
                    gameObject.name = oldName;
                }
            }
            if (gameObject != null)
            {
                RegisterModel(name, gameObject);
            }

            return gameObject;
        }
    }

    /// <summary>
    /// UI effects come only from Resources under ui_effect_prefab/, with no bundle or remote step.
    /// A miss never calls the callback.
    /// </summary>
    public void ReqUiEffect(string name, OnUiEffectLoaded callback)
    {
        if (m_UiEffects.ContainsKey(name))
        {
            callback(m_UiEffects[name]);
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("ui_effect_prefab/" + name);
            if (gameObject != null)
            {
                RegisterUiEffect(name, gameObject);
                callback(gameObject);
            }
        }
    }

    /// <summary>
    /// Synchronous twin of the callback form; it returns null on a miss.
    /// </summary>
    public GameObject ReqUiEffect(string name)
    {
        GameObject gameObject = null;
        if (m_UiEffects.ContainsKey(name))
        {
            gameObject = m_UiEffects[name];
        }
        else
        {
            gameObject = LoadGameObjectAtLocal("ui_effect_prefab/" + name);
            if (gameObject != null)
            {
                RegisterUiEffect(name, gameObject);
            }
        }

        return gameObject;
    }



    /// <summary>
    /// Battle effects load from battle_effect_prefab/ in Resources, and ReleaseBattleResource drops
    /// them from the cache.
    /// </summary>
    public void ReqBattleEffect(string name, OnBattleEffectLoaded callback)
    {
        if (m_BattleEffects.ContainsKey(name))
        {
            callback(m_BattleEffects[name]);
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("battle_effect_prefab/" + name);
            if (gameObject != null)
            {
                RegisterBattleEffect(name, gameObject);
                callback(gameObject);
            }
        }
    }

    /// <summary>
    /// Loads from battle_spine_effect_prefab/ but caches in m_BattleEffects, so it shares one key
    /// space with ReqBattleEffect. Once either method has cached a name, both return that object,
    /// whichever folder it came from.
    /// </summary>
    public void ReqBattleSpineEffect(string name, OnBattleEffectLoaded callback)
    {
        if (m_BattleEffects.ContainsKey(name))
        {
            callback(m_BattleEffects[name]);
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("battle_spine_effect_prefab/" + name);
            if (gameObject != null)
            {
                RegisterBattleEffect(name, gameObject);
                callback(gameObject);
            }
        }
    }

    /// <summary>
    /// Synchronous form of ReqBattleEffect; it returns null when the prefab is absent from
    /// Resources.
    /// </summary>
    public GameObject ReqBattleEffect(string name)
    {
        if (m_BattleEffects.ContainsKey(name))
        {
            return m_BattleEffects[name];
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("battle_effect_prefab/" + name);
            if (gameObject != null)
            {
                RegisterBattleEffect(name, gameObject);
            }

            return gameObject;
        }
    }

    /// <summary>
    /// Battle and UI spines both load from spine_prefab/ and then fall back to a SpinePath bundle.
    /// Each kind caches in its own dictionary, so the same prefab can sit in both, and
    /// ReleaseBattleResource drops only the battle copy.
    /// </summary>
    public void ReqBattleSpine(string name, OnSpineLoaded callback)
    {
        if (m_BattleSpines.ContainsKey(name))
        {
            callback(m_BattleSpines[name]);
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("spine_prefab/" + name);
            if (gameObject != null)
            {
                RegisterBattleSpine(name, gameObject);
                callback(gameObject);
            }else
            {
                LResources.GetInstance().ReqGameObject(ResPathManager.GetResPathAuto(ResPathManager.SpinePath, name + ".assetbundle"), delegate(GameObject go)
                {
                    if (go != null)
                    {
                        RegisterBattleSpine(name, go);
                        callback(go);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Has no remote step. A spine reachable only through a bundle returns null unless an earlier
    /// callback request already cached it.
    /// </summary>
    public GameObject ReqBattleSpine(string name)
    {
        if (m_BattleSpines.ContainsKey(name))
        {
            return m_BattleSpines[name];
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("spine_prefab/" + name);
            if (gameObject != null)
            {
                RegisterBattleSpine(name, gameObject);
            }

            return gameObject;
        }
    }

    /// <summary>
    /// Same flow as ReqBattleSpine but registers into m_UiSpines, which no release method clears.
    /// </summary>
    public void ReqUiSpine(string name, OnSpineLoaded callback)
    {
        if (m_UiSpines.ContainsKey(name))
        {
            callback(m_UiSpines[name]);
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("spine_prefab/" + name);
            if (gameObject != null)
            {
                RegisterUiSpine(name, gameObject);
                callback(gameObject);
            }
            else
            {
                LResources.GetInstance().ReqGameObject(ResPathManager.GetResPathAuto(ResPathManager.SpinePath, name + ".assetbundle"), delegate(GameObject go)
                {
                    if (go != null)
                    {
                        RegisterUiSpine(name, go);
                        callback(go);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Returns null on a miss; the remote bundle step of the callback form is not tried.
    /// </summary>
    public GameObject ReqUiSpine(string name)
    {
        if (m_UiSpines.ContainsKey(name))
        {
            return m_UiSpines[name];
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("spine_prefab/" + name);
            if (gameObject != null)
            {
                RegisterUiSpine(name, gameObject);
            }

            return gameObject;
        }
    }

    /// <summary>
    /// Lookup order is the cache, the bundle set by RegisterUITexAB, Resources under ui_texture/,
    /// and then an LResources bundle at UiTexturePath. The callback is skipped if every source
    /// fails.
    /// </summary>
    public void ReqUiTexture(string name, OnTextureLoaded callback)
    {
        if (m_UiTextures.ContainsKey(name))
        {
            callback(m_UiTextures[name]);
        }
        else
        {
            Texture texture = null;
            if(m_UITexAB != null)
            {
                // Asking for typeof(Texture) also matches derived texture types stored in the
                // bundle.
                System.Object temp = m_UITexAB.Load(name, typeof(Texture));
                if (temp != null) texture = (Texture)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (texture == null)
            {
                texture = Resources.Load<Texture>("ui_texture/" + name);
            }
            if (texture != null)
            {
                RegisterUiTexture(name, texture);
                callback(texture);
            }
            else
            {
                LResources.GetInstance().ReqTexture(ResPathManager.GetResPathAuto(ResPathManager.UiTexturePath, name + ".assetbundle"), delegate (Texture t)
                {
                    if (t != null)
                    {
                        RegisterUiTexture(name, t);
                        callback(t);
                    }
                });
            }

        }
    }

    /// <summary>
    /// Synchronous form without the remote step; it returns null when neither the bundle nor
    /// Resources has the texture.
    /// </summary>
    public Texture ReqUiTexture(string name)
    {
        if (m_UiTextures.ContainsKey(name))
        {
            return m_UiTextures[name];
        }
        else
        {
            Texture texture = null;
            if (m_UITexAB != null)
            {
                System.Object temp = m_UITexAB.Load(name, typeof(Texture));
                if (temp != null) texture = (Texture)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (texture == null)
            {
                texture = Resources.Load<Texture>("ui_texture/" + name);
            }
            if (texture != null)
            {
                RegisterUiTexture(name, texture);
            }

            return texture;
        }
    }

    /// <summary>
    /// Same flow as ReqUiTexture but uses the battle bundle, battle_texture/ and BattleTexturePath.
    /// Results go to m_BattleTextures, which ReleaseBattleResource does not clear.
    /// </summary>
    public void ReqBattleTexture(string name, OnTextureLoaded callback)
    {
        if (m_BattleTextures.ContainsKey(name))
        {
            callback(m_BattleTextures[name]);
        }
        else
        {
            Texture texture = null;
            if (m_BattleTexAB != null)
            {
                System.Object temp = m_BattleTexAB.Load(name, typeof(Texture));
                if (temp != null) texture = (Texture)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (texture == null)
            {
                texture = Resources.Load<Texture>("battle_texture/" + name);
            }
            if (texture != null)
            {
                RegisterBattleTexture(name, texture);
                callback(texture);
            }else
            {
                LResources.GetInstance().ReqTexture(ResPathManager.GetResPathAuto(ResPathManager.BattleTexturePath, name + ".assetbundle"), delegate (Texture t) {
                    if (t != null)
                    {
                        RegisterBattleTexture(name, t);
                        callback(t);
                    }
                });
            };

        }
    }

    /// <summary>
    /// Synchronous form; it stops after the Resources step and returns null on a miss.
    /// </summary>
    public Texture ReqBattleTexture(string name)
    {
        if (m_BattleTextures.ContainsKey(name))
        {
            return m_BattleTextures[name];
        }
        else
        {
            Texture texture = null;
            if (m_BattleTexAB != null)
            {
                System.Object temp = m_BattleTexAB.Load(name, typeof(Texture));
                if (temp != null) texture = (Texture)temp;
            }
            //如果第一次加载没有找到，再次加载[去Resources直接找]
            if (texture == null)
            {
                texture = Resources.Load<Texture>("battle_texture/" + name);
            }
            if (texture != null)
            {
                RegisterBattleTexture(name, texture);
            };

            return texture;
        }
    }

    /// <summary>
    /// Loads an atlas bundle from the given folder. Registration also caches the bundle's main
    /// asset as the atlas prefab under the same name, so a later ReqUiAtlas(name) returns it. The
    /// failed delegate is passed straight to LResources; a null bundle reaching the success
    /// delegate just skips the callback.
    /// </summary>
    public void ReqUiAtlasAssetbundle(string name, string folder, OnDependentLoaded callback, LOnFailedCallback failed = null)
    {
        if (m_UiAtlasAssetbundle.ContainsKey(name))
        {
            callback(m_UiAtlasAssetbundle[name]);
        }
        else
        {
            LResources.GetInstance().ReqAssetbundle(ResPathManager.GetResPathAuto(folder, name + ".assetbundle"), delegate(AssetBundle asset)
            {
                if (asset != null)
                {
                    RegisterUiAtlasAssetbundle(name, asset);
                    callback(asset);
                }
            }, failed);
        }
    }

    /// <summary>
    /// Returns the cached atlas, which may have come from a bundle registered by
    /// ReqUiAtlasAssetbundle; otherwise it loads ui_atlas_prefab/ from Resources. A local prefab
    /// cached first is replaced by a later bundle registration of the same name.
    /// </summary>
    public GameObject ReqUiAtlas(string name)
    {
        if (m_UiAtlas.ContainsKey(name))
        {
            return m_UiAtlas[name];
        }
        else
        {
            GameObject gameObject = LoadGameObjectAtLocal("ui_atlas_prefab/" + name);
            if (gameObject != null)
            {
                RegisterUiAtlas(name, gameObject);
            }
            return gameObject;
        }
    }

    /// <summary>
    /// Asynchronously loads and registers a named package, which is how uiPrefab and luaScripts
    /// become available to ReqUI and ReqScript. Concurrent requests for one name each load a
    /// bundle; only the first is registered, but each callback gets the bundle it loaded.
    /// </summary>
    public void ReqResourcesPackage(string name, string folder, OnDependentLoaded callback, LOnFailedCallback failed = null)
    {
        if (m_ResourcesPackage.ContainsKey(name))
        {
            callback(m_ResourcesPackage[name]);
        }
        else
        {
            LResources.GetInstance().ReqAssetbundle(ResPathManager.GetResPathAuto(folder, name + ".assetbundle"), delegate(AssetBundle asset)
            {
                if (asset != null)
                {
                    RegisteResourcesPackage(name, asset);
                    callback(asset);
                }
            }, failed);
        }
    }

    /// <summary>
    /// Lookup only: it never loads, so an unregistered name logs an error and hands null to the
    /// caller.
    /// </summary>
    public AssetBundle ReqResourcesPackage(string name)
    {
        if (m_ResourcesPackage.ContainsKey(name))
        {
            return m_ResourcesPackage[name];
        }

        Debug.LogError("找不到资源包：" + name);

        return null;
    }

    /// <summary>
    /// Keeps the first bundle for a name and ignores a later one with a warning. The check comes
    /// first because Dictionary.Add would throw on a duplicate key.
    /// </summary>
    public void RegisteResourcesPackage(string name, AssetBundle asset)
    {
        if (m_ResourcesPackage.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_ResourcesPackage.Add(name, asset);
    }

    /// <summary>
    /// A duplicate name returns before touching m_UiAtlas, so the cached prefab stays tied to the
    /// first bundle.
    /// </summary>
    public void RegisterUiAtlasAssetbundle(string name, AssetBundle asset)
    {
        if (m_UiAtlasAssetbundle.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        // The atlas prefab is taken from the bundle's main asset and cached next to the bundle
        // under the same key, in place of a local prefab of that name.
        m_UiAtlas[name] = asset.mainAsset as GameObject;
        m_UiAtlasAssetbundle.Add(name, asset);
    }

    /// <summary>
    /// Like the other Register methods, the first entry for a name wins and later ones only log.
    /// </summary>
    public void RegisterUiAtlas(string name, GameObject go)
    {
        if (m_UiAtlas.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_UiAtlas.Add(name, go);
    }

    /// <summary>
    /// Every successful UI texture load path calls this method; duplicates log a warning and keep
    /// the earlier texture.
    /// </summary>
    public void RegisterUiTexture(string name, Texture texture)
    {
        if (m_UiTextures.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_UiTextures.Add(name, texture);
    }

    public void RegisterBattleTexture(string name, Texture texture)
    {
        if (m_BattleTextures.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_BattleTextures.Add(name, texture);
    }

    /// <summary>
    /// Replaces the model bundle searched on cache misses; models already cached from an earlier
    /// bundle stay cached. Passing null turns off the bundle step, so lookups fall through to
    /// Resources.
    /// </summary>
    public void RegisterModelAB(AssetBundle ab)
    {
        m_ModelAB = ab;
    }

    /// <summary>
    /// Same replacement rule for the battle texture bundle; textures already cached are unaffected.
    /// </summary>
    public void RegisterBattleTexAB(AssetBundle ab)
    {
        m_BattleTexAB = ab;
    }

    /// <summary>
    /// Same replacement rule for the UI texture bundle used by both ReqUiTexture forms.
    /// </summary>
    public void RegisterUITexAB(AssetBundle ab)
    {
        m_UITexAB = ab;
    }

    /// <summary>
    /// Same replacement rule for the audio bundle used by both ReqAudio forms.
    /// </summary>
    public void RegisterAudioAB(AssetBundle ab)
    {
        m_AudioAB = ab;
    }

    /// <summary>
    /// 添加战斗spine到池中
    /// </summary>
    /// <param name="go"></param>
    private void RegisterBattleSpine(string name, GameObject go)
    {
        if (m_BattleSpines.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_BattleSpines.Add(name, go);
    }

    /// <summary>
    /// 添加ui spine到池中
    /// </summary>
    /// <param name="go"></param>
    private void RegisterUiSpine(string name, GameObject go)
    {
        if (m_UiSpines.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_UiSpines.Add(name, go);
    }

    /// <summary>
    /// 添加特效到池中
    /// </summary>
    /// <param name="go"></param>
    private void RegisterBattleEffect(string name, GameObject go)
    {
        // Shared by ReqBattleEffect and ReqBattleSpineEffect, so names from both folders compete
        // for one key.
        if (m_BattleEffects.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_BattleEffects.Add(name, go);
    }

    private void RegisterUiEffect(string name, GameObject go)
    {
        if (m_UiEffects.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_UiEffects.Add(name, go);
    }

    /// <summary>
    /// 添加音频到池中
    /// </summary>
    /// <param name="audio"></param>
    private void RegisterAudio(string name, AudioClip audio)
    {
        if (m_Audios.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_Audios.Add(name, audio);
    }

    /// <summary>
    /// 添加模型到池中
    /// </summary>
    /// <param name="go"></param>
    public void RegisterModel(string name, GameObject go)
    {
        // A caller registering a model directly must include the pfb suffix that ReqModel appends,
        // or ReqModel will never find the entry.
        if (m_Models.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_Models.Add(name, go);
    }

    private void RegisterUI(string name, GameObject go)
    {
        if (m_UI.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_UI.Add(name, go);
    }

    private void RegisterScript(string name, TextAsset Script)
    {
        if (m_TextAsset.ContainsKey(name))
        {
            Debug.LogWarning("the same key already exists in the dictionary : " + name);
            return;
        }

        m_TextAsset.Add(name, Script);
    }

    /// <summary>
    /// Plain Resources.Load, which returns null when nothing exists at the path. Callers rely on
    /// that null to move on to the next source.
    /// </summary>
    private GameObject LoadGameObjectAtLocal(string path)
    {
        return Resources.Load<GameObject>(path);
    }
    #region 释放资源
    /// <summary>
    /// Drops only the battle effect and battle spine references, including entries added by
    /// ReqBattleSpineEffect. Nothing is destroyed or unloaded here, and later requests reload from
    /// the original sources.
    /// </summary>
    public void ReleaseBattleResource()
    {
        m_BattleEffects.Clear();
        m_BattleSpines.Clear();
    }

    /// <summary>
    /// Unloads the luaScripts and GameData packages with Unload(false), which frees the bundle data
    /// but leaves already loaded assets alive, so cached TextAssets stay usable. Each entry is then
    /// removed, so a later ReqScript miss finds no package.
    /// </summary>
    public void ReleaseAssetbundle()
    {
        AssetBundle asset = null;
        if (m_ResourcesPackage.ContainsKey("luaScripts"))
        {
            asset = m_ResourcesPackage["luaScripts"];
            asset.Unload(false);
            m_ResourcesPackage.Remove("luaScripts");
        }

        if (m_ResourcesPackage.ContainsKey("GameData"))
        {
            asset = m_ResourcesPackage["GameData"];
            asset.Unload(false);
            m_ResourcesPackage.Remove("GameData");
        }

        Debug.LogWarning("Release Assetbundle");
    }
    #endregion
}
