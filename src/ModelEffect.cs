/*
 * Plays a timed visual effect. Init restarts its particle systems with sizes scaled by the
 * config's ScaleW, and when the effect sits under UI it raises every particle and renderer
 * material to a render queue that draws over that panel or sprite. Update counts unpaused time and
 * destroys the object once the config's LifeTime has passed.
 */
using UnityEngine;

//负责指挥断键，角色特效
public class ModelEffect : MonoBehaviour
{
	void Awake()
	{
	}
	
	/// <summary>
	/// Drops the cached references and then destroys the whole GameObject, not just this component;
	/// Update calls this at end of life.
	/// </summary>
	public void Destroy()
	{
		if (null != m_ParticleSystems)
		{
			m_ParticleSystems = null;
		}
		if (null != m_Transform)
			m_Transform = null;
		if (null != m_Config)
		{
			m_Config = null;
		}
		Object.Destroy(this.gameObject);
	}
	
	public EffectEditorConfigItem Config
	{
		get{return m_Config;}	
	}
	
	public void Init(EffectEditorConfigItem config, GameObject Parent)
	{
		m_ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		m_SkinRender = GetComponentsInChildren<Renderer>();
		m_Transform = transform;
		
		m_Config = config;
		m_PassTime = 0;
		m_LifeTime = config.LifeTime;
		
		m_Pause = false;
		
		UIPanel ParentPanel = null;
		
		UISprite ParentSprite = null;

		
		if(Parent != null)
		{
			ParentPanel = Parent.GetComponent<UIPanel>();
		}
		
		// A panel on the parent takes priority, and the sprite's draw call is only consulted when
		// there is no panel.
		if(ParentPanel == null && Parent != null)
		{
			ParentSprite = Parent.GetComponent<UISprite>();
		}
		
		
		//设置粒子初始值
		foreach (ParticleSystem ps in m_ParticleSystems)
		{
			ps.Clear(true);
			
			ps.startSize = ps.startSize * m_Config.ScaleW;
			
			ps.time = 0.0f;
			
			//设置ui特效的深度值
			if(ParentPanel != null)
			{
				ps.renderer.material.renderQueue = ParentPanel.CurMaxRenderQ;
			}
			else if(ParentSprite != null && ParentSprite.drawCall != null)
			{
				// One above the sprite's draw-call queue places the particles just in front of
				// that sprite.
				ps.renderer.material.renderQueue = ParentSprite.drawCall.renderQueue + 1;
			}
			
			ps.Play(true);
		}
		
		foreach(Renderer ptr in m_SkinRender)
		{
			if(ParentPanel != null)
			{
				ptr.renderer.material.renderQueue = ParentPanel.CurMaxRenderQ;
			}
			else if(ParentSprite != null && ParentSprite.drawCall != null)
			{
				ptr.renderer.material.renderQueue = ParentSprite.drawCall.renderQueue + 1;
			}
		}
	}
	
	public void Update()
	{
		// While paused, elapsed time stops growing, so the effect lives longer by the length of
		// the pause.
		if (m_Pause == true)
			return;
		
		m_PassTime += Time.deltaTime;
		
		// This reads m_Config, so Init must run before the first Update.
		if (m_PassTime >= m_Config.LifeTime)
		{
			Destroy();
		}
	}
	
	public float m_LifeTime;
	public float m_PassTime;
	
	public bool m_Pause;
	
	ParticleSystem[] m_ParticleSystems;
	
	Renderer[] m_SkinRender;
	
	Transform m_Transform;
	EffectEditorConfigItem m_Config;
	
	public int TriggerId;
	
	public int TargetId;
}
