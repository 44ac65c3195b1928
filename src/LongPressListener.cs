/*
 * Turns a UI press on this object into long-press events. Init arms it and stores the callback,
 * Start hooks the press event, and Update times a held press; once the hold reaches
 * m_ToggleMinTime the callback gets TOGGLE_LONG_PRESS, and the later release reports
 * RELEASE_LONG_PRESS or CANCEL_LONG_PRESS.
 */
using UnityEngine;
using LuaInterface;

public class LongPressListener : MonoBehaviour {
	public const int RELEASE_LONG_PRESS = 0;
	public const int TOGGLE_LONG_PRESS = 1;
	public const int CANCEL_LONG_PRESS = 2;

	public void Init( object _toggle, float _toggleTime = 0.5f ) {
		m_Active = true;
		// A Lua function is wrapped in a delegate so both kinds of callback share one call path;
		// an object of neither type leaves m_invoke null.
		if (_toggle is LuaFunction)
		{
			m_invoke = (go, state) => 
			{
				((LuaFunction)_toggle).Call(go, state);
			};
		}
		else
		{
			m_invoke = _toggle as ToggleLongPress;
		}

		m_ToggleMinTime = _toggleTime;
		m_start = false;
	}

	void Start() {
		UIEventListener.Get (gameObject).onPress += MyPress;
		m_start = false;
		m_callOnce = false;
	}
	
	void Update() {
		if( !m_Active )
			return;
		if( !m_start )
			return;
		m_curTime += Time.deltaTime;
		// Clearing m_start makes the toggle fire only once per hold, and m_callOnce tells the
		// release handler that it did.
		if( m_curTime >= m_ToggleMinTime ) {
			m_start = false;
			m_callOnce = true;
			if( m_invoke != null )
				m_invoke( this.gameObject, TOGGLE_LONG_PRESS );
		}
	}
	
	void MyPress(GameObject go, bool state) {
		if( !m_Active )
			return;
		if( state ) {
			m_start = true;
			m_curTime = 0.0f;
		} else {
			if( m_callOnce ) {
				m_callOnce = false;
				// The release reports RELEASE only when the touch ends over the pressed object, so
				// dragging off before lifting gives CANCEL.
				bool isReleaseOnSelf = go == UICamera.currentTouch.current;
				if( m_invoke != null )
				{
					if( isReleaseOnSelf )
						m_invoke( this.gameObject, RELEASE_LONG_PRESS );
					else
						m_invoke( this.gameObject, CANCEL_LONG_PRESS );
				}			
			} else {
				// A release before the threshold only stops the timer and sends nothing.
				m_start = false;
			}
		}
	}	

	//定义ON_LONGPRESS 委托
	public delegate void ToggleLongPress( GameObject go, int state );

	public bool m_Active = false;
	public float m_ToggleMinTime = 0.0f;
	private float m_curTime = 0.0f;
	private ToggleLongPress m_invoke = null;
	
	private bool m_start = false;
	private bool m_callOnce = false;
}
